using UnityEngine;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

/// <summary>
/// Kept across scenes. Whenever "DataResetScene" becomes the active scene it loads a level scene:
/// MapID when Lock is set (then Lock clears), otherwise the level scene the player just left, so
/// "next level" and "restart" reload that level scene fresh.
/// </summary>
public class GC_RestartHelper : MonoBehaviour
{
    public static GC_RestartHelper Instance;

    [Tooltip("锁定跳转目标：为真时数据重置场景载入MapID，载入后解锁；为假时重新载入刚离开的关卡场景")]
    public bool Lock;
    [Tooltip("数据重置场景要载入的关卡场景名")]
    public string MapID = "MainScene_Normal";

    // 数据重置场景名
    private const string ResetSceneID = "DataResetScene";
    // 上一个（非数据重置）场景
    private string LastSceneID;
    // 本次进入数据重置场景后是否已发出载入
    private bool Loading;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        // 跨场景保留
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        string NowSceneID = SceneManager.GetActiveScene().name;

        if (NowSceneID != ResetSceneID)
        {
            // Remembers the scene the player is in, so a later trip through DataResetScene can
            // come back to it.
            LastSceneID = NowSceneID;
            Loading = false;
            return;
        }

        if (Loading == false)
        {
            Loading = true;
            Cmd_LoadMap();
        }
    }

    /// <summary>
    /// Loads the level scene: MapID when locked (or when no scene was left yet), otherwise the
    /// scene that was left for DataResetScene.
    /// </summary>
    public void Cmd_LoadMap()
    {
        if (Lock == false && string.IsNullOrEmpty(LastSceneID) == false)
        {
            MapID = LastSceneID;
        }
        Lock = false;

        SceneManager.LoadScene(MapID);
    }
}
