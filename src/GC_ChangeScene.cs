using UnityEngine;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

/// <summary>
/// Scene-change helper: callers set SceneID, then call Cmd_ChangeScene.
/// </summary>
public class GC_ChangeScene : MonoBehaviour
{
    [Tooltip("要切换到的场景名")]
    public string SceneID;

    public void Cmd_ChangeScene()
    {
        if (string.IsNullOrEmpty(SceneID))
        {
            Debug.LogError("没有设置要切换的场景！");
            return;
        }
        // 离开暂停的结算画面时恢复时间流速
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneID);
    }
}
