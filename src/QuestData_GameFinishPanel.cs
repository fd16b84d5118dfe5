/*
 * Plays the end-of-quest result sequence and then offers the way onward. The finish tracker fills
 * QuestScore, QuestCost, BaseValue and FinalBonas right after spawning this panel with time
 * paused. Update then drives Cmd_AniAction every frame as a phase state machine: income, cost,
 * star reveal, one phase per earned star, then the final total, each timed with unscaled time. A
 * run with no stars jumps straight to the final total. Afterwards the buttons appear, and
 * Cmd_ButtonDown_NextQuest picks the next quest or the map, restoring normal time before the scene
 * switch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestData_GameFinishPanel : MonoBehaviour
{
    [Header("结算界面相关——————————————————————————")]
    [Tooltip("星星")] public GameObject Star_1;
    public GameObject Star_2;
    public GameObject Star_3;

    /// <summary>
    /// Current phase: 0 income, 1 cost, 2 star reveal, 3 to 5 one per star, 99 final total, 100
    /// finished.
    /// </summary>
    [Tooltip("关卡结束表现阶段")] public int QuestFinishPhase;
    /// <summary>
    /// Length of the current phase in seconds, set on the phase's first frame.
    /// </summary>
    [Tooltip("计时用变量")]public float PhaseTime;
    [Tooltip("计时器")]public float PhaseTimer;
    /// <summary>
    /// False means the current phase has not started; its first frame plays the animation and sets
    /// this true, and finishing the phase sets it back for the next one.
    /// </summary>
    [Tooltip("这个阶段是否执行了")]public bool AniPlay;
    /// <summary>
    /// Guards the mid-phase text change so it happens once per phase; cleared when the phase ends.
    /// </summary>
    [Tooltip("这个阶段的特殊事件是否触发")] public bool AniEvent;
    [Tooltip("对应的动画树")]public Animator UIAnimator;
    /// <summary>
    /// Turned on in Start and off in phase 100, so the sequence plays through once.
    /// </summary>
    [Tooltip("触发动画播放")]public bool AniAction;
    [Tooltip("文字描述显示")] public Text NowInfo_Show;
    [Tooltip("数值获取显示")] public Text GetCoin_Show;
    [Tooltip("关卡得分")]
    public int QuestScore;
    [Tooltip("基础收入")]public int BaseValue;
    [Tooltip("关卡成本")]
    public int QuestCost;
    [Tooltip("最终收入")]
    public int FinalBonas;
    [Tooltip("选关按钮")] public GameObject QuestSelectButton;
    [Tooltip("下一关按钮")] public GameObject NextQuestButton;
    [Tooltip("下一关遮罩")] public GameObject NextQuestMask;

    public AudioSource SoundPlayer;
    public AudioClip MoneyAudio;
    public AudioClip StarAudio;


    [Tooltip("调用场景切换组件")]
    public GC_ChangeScene ChangeSceneUnit;

    private void Start()
    {
        AniAction = true;
    }

    private void Update()
    {
        if (AniAction == true)
        {
            Cmd_AniAction();
        }
    }

    #region 动画表现相关
    public void Cmd_AniAction()
    {
        switch (QuestFinishPhase)
        {
            case 0:
                if (AniPlay == false)
                {
                    UIAnimator.Play("第一阶段");
                    // Phase 0 lasts 2 seconds of unscaled time, which still advances while
                    // timeScale is 0.
                    PhaseTime = 2f;
                    AniPlay = true;
                    NowInfo_Show.text = "营业收入：";
                    // Raw income is read straight from the quest manager, not from a field the
                    // finisher filled.
                    GetCoin_Show.text = QuestEventManager.Instance.QuestIncome_Now.ToString();
                    // 第一次涨钱时才触发的音效
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
                }

                // Timing starts on the same frame the phase begins, because the start block does
                // not return.
                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    if (PhaseTimer >= PhaseTime)
                    {
                        PhaseTimer = 0f;
                        AniPlay = false;
                        QuestFinishPhase = 1;
                    }
                }
                break;

            case 1:
                if (AniPlay == false)
                {
                    UIAnimator.Play("第二阶段");
                    PhaseTime = 1.5f;
                    AniPlay = true;
                    NowInfo_Show.text = "扣除成本：";
                    // The cost is appended to the income text, for example 1000 then -300, and
                    // replaced by the net figure after one second.
                    GetCoin_Show.text += "-" + QuestCost.ToString();
                }

                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    if (PhaseTimer >= 1f && AniEvent == false)
                    {
                        AniEvent = true;
                        GetCoin_Show.text = BaseValue.ToString();
                    }
                    if (PhaseTimer >= PhaseTime)
                    {
                        AniEvent = false;
                        PhaseTimer = 0f;
                        AniPlay = false;
                        QuestFinishPhase = 2;
                        // The next label is set here, before phase 2 checks whether any stars were
                        // earned.
                        NowInfo_Show.text = "结算倍率：";
                    }
                }
                break;

            case 2:
                // A score below 2 means no stars: every star phase is skipped and the final total
                // follows.
                if(QuestScore < 2)
                {
                    QuestFinishPhase = 99;
                    return;
                }

                if (AniPlay == false)
                {
                    // Stars shown follow the score: 2 shows one, 4 two, 6 three.
                    if(QuestScore >= 2)
                    {
                        Star_1.SetActive(true);
                    }
                    if (QuestScore >= 4)
                    {
                        Star_2.SetActive(true);
                    }
                    if (QuestScore >= 6)
                    {
                        Star_3.SetActive(true);
                    }
                    UIAnimator.Play("星星出现");
                    PhaseTime = 1.7f;
                    AniPlay = true;
                    // Returning here starts the timer on the next frame; phases 2 to 5 all do
                    // this, unlike phases 0, 1 and 99.
                    return;
                }

                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    if (PhaseTimer >= PhaseTime)
                    {
                        AniEvent = false;
                        PhaseTimer = 0f;
                        AniPlay = false;
                        QuestFinishPhase = 3;
                    }
                }
                break;

            case 3:
                if (QuestScore < 2)
                {
                    QuestFinishPhase= 99;
                    return;
                }

                if (AniPlay == false)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(StarAudio);

                    UIAnimator.Play("一号星星移动");
                    PhaseTime = 0.7f;
                    AniPlay = true;
                    return;
                }

                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    // At 0.4 of the 0.7 seconds the figure is redrawn with the multiplier reached
                    // so far.
                    if (PhaseTimer >= 0.4f && AniEvent == false)
                    {
                        AniEvent = true;
                        GetCoin_Show.text = BaseValue.ToString() + "×1";
                    }
                    if (PhaseTimer >= PhaseTime)
                    {
                        AniEvent = false;
                        PhaseTimer = 0f;
                        AniPlay = false;
                        QuestFinishPhase = 4;
                    }
                }
                break;

            case 4:
                // Each star phase checks its own threshold and otherwise ends the star run: a
                // score of 4 passes phases 3 and 4, then phase 5 jumps to 99, so the last text is
                // BaseValue×2, matching the payout multiplier of 4 / 2.
                if (QuestScore < 4)
                {
                    QuestFinishPhase = 99;
                    return;
                }

                if (AniPlay == false)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(StarAudio);

                    UIAnimator.Play("二号星星移动");
                    PhaseTime = 0.7f;
                    AniPlay = true;
                    return;
                }

                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    if (PhaseTimer >= 0.4f && AniEvent == false)
                    {
                        AniEvent = true;
                        GetCoin_Show.text = BaseValue.ToString() + "×2";
                    }
                    if (PhaseTimer >= PhaseTime)
                    {
                        AniEvent = false;
                        PhaseTimer = 0f;
                        AniPlay = false;
                        QuestFinishPhase = 5;
                    }
                }
                break;

            case 5:
                if (QuestScore < 6)
                {
                    QuestFinishPhase = 99;
                    return;
                }

                if (AniPlay == false)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(StarAudio);

                    UIAnimator.Play("三号星星移动");
                    PhaseTime = 0.7f;
                    AniPlay = true;
                    return;
                }

                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    if (PhaseTimer >= 0.4f && AniEvent == false)
                    {
                        AniEvent = true;
                        GetCoin_Show.text = BaseValue.ToString() + "×3";
                    }
                    if (PhaseTimer >= PhaseTime)
                    {
                        AniEvent = false;
                        PhaseTimer = 0f;
                        AniPlay = false;
                        QuestFinishPhase = 99;
                    }
                }
                break;

            // Label and money sound come at once, the final income after one second, and the move
            // to phase 100 at 1.5 seconds.
            case 99:
                if (AniPlay == false)
                {
                    UIAnimator.Play("第三阶段");
                    PhaseTime = 1.5f;
                    AniPlay = true;
                    NowInfo_Show.text = "最终收入：";
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
                }

                if (AniPlay == true)
                {
                    PhaseTimer += Time.unscaledDeltaTime;
                    if (PhaseTimer >= 1f && AniEvent == false)
                    {
                        AniEvent = true;
                        GetCoin_Show.text = FinalBonas.ToString();
                    }
                    if (PhaseTimer >= PhaseTime)
                    {
                        AniEvent = false;
                        PhaseTimer = 0f;
                        AniPlay = false;
                        QuestFinishPhase = 100;
                    }
                }
                break;

            // Runs once, since it turns AniAction off: it rewrites the final text, shows both
            // buttons and returns the animator to its default state.
            case 100:
                NowInfo_Show.text = "最终收入：";
                GetCoin_Show.text = FinalBonas.ToString();
                AniAction = false;
                QuestSelectButton.SetActive(true);
                // The mask depends on the stored best score, not this run's QuestScore; the
                // finisher raises that best before spawning the panel, so this run is already
                // included.
                if(QuestData_Calculator.Instance.SelectScoreInfo.Score < 2)
                {
                    NextQuestMask.SetActive(true);
                }
                NextQuestButton.SetActive(true);
                UIAnimator.Play("默认阶段");
                break;
        }
    }
    #endregion

    #region 按键指令
    /// <summary>
    /// Advances to the next quest number if that quest is unlocked and on the same map mode,
    /// otherwise goes back to the map scene.
    /// </summary>
    public void Cmd_ButtonDown_NextQuest()
    {
        int CurrentQuestNum = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        bool BasicQuest = false;
        // From quest number 0 the move also sets the restart helper's lock and map id before the
        // reset scene loads.
        if(CurrentQuestNum == 0)
        {
            BasicQuest = true;
        }

        CurrentQuestNum++;

        bool NextQuestOpen = false;
        List<QuestData> QuestList = QuestData_Calculator.Instance.AllQuestData;
        List<ScoreInfo> ScoreInfoList = QuestData_Calculator.Instance.AllScoreInfo;

        // The first quest with the next number decides; if it is locked or on another map mode the
        // search stops and it is not selected.
        foreach (QuestData Quest in QuestList)
        {
            if(Quest.TrueQuestNum == CurrentQuestNum)
            {
                if(Quest.Locked == true || Quest.MapMode != QuestData_Calculator.Instance.SelectQuestData.MapMode)
                {
                    break;
                }
                NextQuestOpen = true;
                QuestData_Calculator.Instance.SelectQuestData = Quest;
                break;
            }
        }

        string TargetScene = "";
        if(NextQuestOpen == true)
        {
            // The score record is matched by QuestNum; if none matches, the previous record stays
            // selected.
            foreach(ScoreInfo SingleInfo in ScoreInfoList)
            {
                if (SingleInfo.QuestNum == CurrentQuestNum)
                {
                    QuestData_Calculator.Instance.SelectScoreInfo = SingleInfo;
                    break;
                }
            }

            if(BasicQuest == true)
            {
                GC_RestartHelper.Instance.Lock = true;
                GC_RestartHelper.Instance.MapID = "MainScene_Normal";
            }
            // NowPlayQuest only advances when a next quest was opened.
            TargetScene = "DataResetScene";
            QuestData_Calculator.Instance.NowPlayQuest++;
        }
        else
        {
            TargetScene = "MapScene";
        }

        // The finisher left timeScale at 0 and it carries across scene loads, so normal time is
        // restored before switching.
        Time.timeScale = 1f;
        ChangeSceneUnit.SceneID = TargetScene;
        ChangeSceneUnit.Cmd_ChangeScene();
        System.GC.Collect();
    }
    #endregion
}
