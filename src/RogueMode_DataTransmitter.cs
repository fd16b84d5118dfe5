using UnityEngine;
using UnityEngine.SceneManagement; //切换场景时需要添加此命名空间

/// <summary>
/// Entry to the Infinity (rogue) run from the map: records the run as the selected level (with a
/// fresh score record kept in memory only) and loads the rogue scene.
/// </summary>
public class RogueMode_DataTransmitter : MonoBehaviour
{
    public static RogueMode_DataTransmitter Instance;

    [Tooltip("无尽模式使用的关卡数据")]
    public QuestData RogueQuestData;
    [Tooltip("无尽模式的场景名")]
    public string RogueSceneID;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    public void Cmd_EnterRogueMode()
    {
        if (string.IsNullOrEmpty(RogueSceneID))
        {
            Debug.LogError("没有设置无尽模式的场景！");
            return;
        }

        // The run's result is never saved, so it gets its own score record instead of a level's.
        QuestData_Calculator.Instance.SelectQuestData = RogueQuestData;
        QuestData_Calculator.Instance.SelectScoreInfo = new ScoreInfo { QuestNum = RogueQuestData.TrueQuestNum };
        QuestData_Calculator.Instance.NowPlayQuest = -1;

        SceneManager.LoadScene(RogueSceneID);
    }
}
