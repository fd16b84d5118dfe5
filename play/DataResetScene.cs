using UnityEngine;

namespace Play
{
    /// <summary>
    /// The pass-through scene before a level: the kept GC_RestartHelper loads the level scene
    /// (its MapID when locked, else the level scene just left) on its first frame here.
    /// </summary>
    static class DataResetScene
    {
        public static void Build()
        {
            GameData.Ensure();
            var ui = Make.Go("数据重置");
            Make.Text("加载中", ui, "加载中……");
        }
    }
}
