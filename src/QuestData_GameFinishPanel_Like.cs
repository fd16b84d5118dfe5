/*
 * Drives the end-of-level result panel for the like-collecting mode. Start shows the failure panel
 * when FinishType is 1; otherwise it shows the finish panel and starts the timed sequence. While
 * AniAction is set, Update calls Cmd_AniAction each frame, which steps QuestFinishPhase through 0,
 * 1 and 100. AniPlay makes each phase's setup run once, and PhaseTimer counts unscaled time, so
 * the sequence keeps advancing even when Time.timeScale is 0. Phase 100 reveals the navigation
 * buttons, and Cmd_ButtonDown_NextQuest uses the shared QuestData_Calculator selection to load the
 * next quest or return to the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestData_GameFinishPanel_Like : MonoBehaviour
{
    [Header("结算界面相关——————————————————————————")]
    [Tooltip("引用集赞管理器")] public LikeMode_Manager LikeManager;
    [Tooltip("标准结束界面")] public GameObject GameFinishPanel;
    [Tooltip("失败结束界面")] public GameObject GameOverPanel;    
    [Tooltip("每个赞价值多少")] public int InComingPerLike;    
    [Tooltip("星星")] public GameObject Star_1;    
    public GameObject Star_2;
    public GameObject Star_3;

    /// <summary>
    /// Only 0, 1 and 100 are handled by Cmd_AniAction; any other value makes it do nothing.
    /// </summary>
    [Tooltip("关卡结束表现阶段")] public int QuestFinishPhase;
    [Tooltip("计时用变量")] public float PhaseTime;
    [Tooltip("计时器")] public float PhaseTimer;
    /// <summary>
    /// Set once a phase's setup has run and cleared when the phase ends, so the next phase runs its
    /// own setup on the following frame.
    /// </summary>
    [Tooltip("这个阶段是否执行了")] public bool AniPlay;
    /// <summary>
    /// Makes the mid-phase text swap in phase 1 happen only once.
    /// </summary>
    [Tooltip("这个阶段的特殊事件是否触发")] public bool AniEvent;
    [Tooltip("对应的动画树")] public Animator UIAnimator;
    [Tooltip("触发动画播放")] public bool AniAction;

    [Tooltip("文字描述显示")] public Text NowInfo_Show;
    [Tooltip("数值获取显示")] public Text GetCoin_Show;

    [Tooltip("关卡得分")] public int QuestScore;
    [Tooltip("基础收入")] public int BaseValue;
    [Tooltip("关卡成本")] public int QuestCost;
    [Tooltip("最终收入")] public int FinalBonas;

    [Tooltip("选关按钮")] public GameObject QuestSelectButton;
    [Tooltip("下一关按钮")] public GameObject NextQuestButton;
    [Tooltip("下一关遮罩")] public GameObject NextQuestMask;

    public AudioSource SoundPlayer;
    public AudioClip MoneyAudio;
    public AudioClip StarAudio;
    public int FinishType;

    [Tooltip("调用场景切换组件")] public GC_ChangeScene ChangeSceneUnit;

    // Start is called before the first frame update
    void Start()
    {
        GameFinishPanel.SetActive(false);
        GameOverPanel.SetActive(false);

        if (FinishType != 1)
        {
            GameFinishPanel.SetActive(true);
            AniAction = true;
        }
        else { GameOverPanel.SetActive(true); }

    }

    // Update is called once per frame
    void Update()
    {
        if (AniAction == true) { Cmd_AniAction(); }
    }

    public void Cmd_AniAction() 
    {
        switch (QuestFinishPhase)
        {
            case 0:
                if (AniPlay == false)
                {
                    UIAnimator.Play("第一阶段");
                    PhaseTime = 2;
                    AniPlay = true;
                    NowInfo_Show.text = "获赞：";
                    GetCoin_Show.text = LikeManager.NowCount.ToString();
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
                }

                // This is checked right after the setup block, so the timer starts counting in the
                // same frame the phase begins.
                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    if (PhaseTimer >= PhaseTime)
                    {
                        PhaseTimer = 0;
                        AniPlay = false;
                        QuestFinishPhase = 1;
                    }
                }

                break;


            case 1:
                if (AniPlay == false)
                {
                    UIAnimator.Play("第三阶段");
                    PhaseTime = 1.5f;
                    AniPlay = true;
                    NowInfo_Show.text = "结算收入：";
                    // Appends the per-like multiplier to the like count left by phase 0. For
                    // example, 12 becomes "12×5" when InComingPerLike is 5.
                    GetCoin_Show.text += "×" + InComingPerLike.ToString();

                }

                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;

                    // One second into the 1.5 second phase, the product text is replaced with
                    // BaseValue; this class uses BaseValue as it was set and does not compute it.
                    if(PhaseTimer >= 1 && AniEvent == false)
                    {               
                        AniEvent = true;
                        GetCoin_Show.text = BaseValue.ToString();
                    }

                    if (PhaseTimer >= PhaseTime)
                    {
                        AniEvent = false;
                        PhaseTimer = 0;
                        AniPlay = false;
                        QuestFinishPhase = 100;
                    }
                }
                break;

            // This runs in a single frame, because clearing AniAction stops further calls, so the
            // buttons are activated only once.
            case 100:
                NowInfo_Show.text = "最终收入：";
                GetCoin_Show.text = BaseValue.ToString();

                AniAction = false;

                QuestSelectButton.SetActive(true);

                // The mask over the next-quest button appears when the current quest's score is
                // below 2, while the button itself is still activated.
                if (QuestData_Calculator.Instance.SelectScoreInfo.Score < 2) { NextQuestMask.SetActive(true); }

                NextQuestButton.SetActive(true);
                UIAnimator.Play("默认阶段");
                break;
        }

    }

    /// <summary>
    /// Looks for the quest whose TrueQuestNum is one past the current one. That quest opens only if
    /// it is found, unlocked and in the same MapMode as the current quest; in every other case the
    /// map scene is loaded.
    /// </summary>
    public void Cmd_ButtonDown_NextQuest()
    {
        int Num = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        Num += 1;
        
        bool NextQuestOpen = false;
        List<QuestData> AllDatas = QuestData_Calculator.Instance.AllQuestData;
        List<ScoreInfo> AllScores = QuestData_Calculator.Instance.AllScoreInfo;

        foreach (QuestData Quest in AllDatas)
        {
            if (Quest.TrueQuestNum == Num)
            {
                // Breaking out here leaves NextQuestOpen false, which sends the player to the map scene.
                if (Quest.Locked == true) { break; }
                if (Quest.MapMode != QuestData_Calculator.Instance.SelectQuestData.MapMode) { break; }

                NextQuestOpen = true;
                QuestData_Calculator.Instance.SelectQuestData = Quest;

                break;
            }
        }

        string NextSceneID = "";
        if (NextQuestOpen == true)
        {
            // Score entries are matched by QuestNum against the TrueQuestNum-based value; if no
            // entry matches, the previous SelectScoreInfo stays selected.
            foreach (ScoreInfo Score in AllScores)
            {
                if (Score.QuestNum == Num)
                {
                    QuestData_Calculator.Instance.SelectScoreInfo = Score;
                    break;
                }
            }
            NextSceneID = "DataResetScene";
            // Advancing NowPlayQuest by one keeps it in step with the newly selected quest.
            QuestData_Calculator.Instance.NowPlayQuest += 1;
        }
        else
        {
            NextSceneID = "MapScene";
        }

        // Sets Time.timeScale back to 1 before the scene change, so the next scene runs at normal
        // speed.
        Time.timeScale = 1;

        ChangeSceneUnit.SceneID = NextSceneID;
        ChangeSceneUnit.Cmd_ChangeScene();

        System.GC.Collect();
    }
}
