using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小费关卡的结算界面
/// Result panel of a tip-target level, spawned and filled by QuestData_GameFinishInfo_Tip.
/// FinishType 1 (target missed) shows GameOverPanel with the tips reached; otherwise the tips
/// (BaseValue) are shown, then the payout (FinalBonas) with the stars the score earned. Runs on
/// unscaled time, since the settlement pauses the game. The buttons then appear.
/// </summary>
public class QuestData_GameFinishPanel_Tip : MonoBehaviour
{
    [Header("结算界面相关——————————————————————————")]
    [Tooltip("标准结束界面")] public GameObject GameFinishPanel;
    [Tooltip("失败结束界面")] public GameObject GameOverPanel;
    [Tooltip("星星")] public GameObject Star_1;
    public GameObject Star_2;
    public GameObject Star_3;
    [Tooltip("关卡结束表现阶段")] public int QuestFinishPhase;
    [Tooltip("计时器")] public float PhaseTimer;
    [Tooltip("文字描述显示")] public Text NowInfo_Show;
    [Tooltip("数值获取显示")] public Text GetCoin_Show;
    [Tooltip("关卡得分")] public int QuestScore;
    [Tooltip("小费目标")] public int TipTarget;
    [Tooltip("结算类型。0：通关 1：未通关")] public int FinishType;
    [Tooltip("小费数")] public int BaseValue;
    [Tooltip("最终收入")] public int FinalBonas;
    [Tooltip("选关按钮")] public GameObject QuestSelectButton;
    [Tooltip("下一关按钮")] public GameObject NextQuestButton;
    [Tooltip("下一关遮罩")] public GameObject NextQuestMask;
    public AudioClip MoneyAudio;
    [Tooltip("调用场景切换组件")] public GC_ChangeScene ChangeSceneUnit;

    private void Start()
    {
        if (GameFinishPanel != null)
        {
            GameFinishPanel.SetActive(FinishType != 1);
        }
        if (GameOverPanel != null)
        {
            GameOverPanel.SetActive(FinishType == 1);
        }
        QuestFinishPhase = 0;
        PhaseTimer = 0;
        NowInfo_Show.text = "获得小费：";
        GetCoin_Show.text = QuestData_GameFinishInfo_Tip.TipCount + "/" + TipTarget;
        if (MoneyAudio != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
        }
    }

    private void Update()
    {
        if (QuestFinishPhase >= 100)
        {
            return;
        }
        PhaseTimer += Time.unscaledDeltaTime;
        if (QuestFinishPhase == 0 && PhaseTimer >= 2)
        {
            PhaseTimer = 0;
            if (FinishType == 1)
            {
                Cmd_ShowButtons();
                return;
            }
            QuestFinishPhase = 1;
            NowInfo_Show.text = "最终收入：";
            GetCoin_Show.text = FinalBonas.ToString();
            Star_1.SetActive(QuestScore >= 2);
            Star_2.SetActive(QuestScore >= 4);
            Star_3.SetActive(QuestScore >= 6);
        }
        else if (QuestFinishPhase == 1 && PhaseTimer >= 1.5f)
        {
            Cmd_ShowButtons();
        }
    }

    private void Cmd_ShowButtons()
    {
        QuestFinishPhase = 100;
        QuestSelectButton.SetActive(true);
        if (QuestData_Calculator.Instance.SelectScoreInfo.Score < 2)
        {
            NextQuestMask.SetActive(true);
        }
        NextQuestButton.SetActive(true);
    }

    /// <summary>
    /// 下一关：同一地图模式下已解锁的下一关，否则回到地图
    /// </summary>
    public void Cmd_ButtonDown_NextQuest()
    {
        int Num = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum + 1;
        string NextSceneID = "MapScene";
        foreach (QuestData Quest in QuestData_Calculator.Instance.AllQuestData)
        {
            if (Quest.TrueQuestNum == Num)
            {
                if (!Quest.Locked && Quest.MapMode == QuestData_Calculator.Instance.SelectQuestData.MapMode)
                {
                    QuestData_Calculator.Instance.SelectQuestData = Quest;
                    foreach (ScoreInfo Score in QuestData_Calculator.Instance.AllScoreInfo)
                    {
                        if (Score.QuestNum == Num)
                        {
                            QuestData_Calculator.Instance.SelectScoreInfo = Score;
                            break;
                        }
                    }
                    QuestData_Calculator.Instance.NowPlayQuest += 1;
                    NextSceneID = "DataResetScene";
                }
                break;
            }
        }

        Time.timeScale = 1;
        ChangeSceneUnit.SceneID = NextSceneID;
        ChangeSceneUnit.Cmd_ChangeScene();
    }
}
