/*
 * Plays the two-phase settlement panel animation and handles the next-quest button. Start arms
 * AniAction, and Update calls Cmd_AniAction every frame until phase 100 clears it. Phase 0 starts
 * the first animation, shows RogueMode_Manager's TotalScore and waits two seconds of unscaled
 * time, which still advances while settlement has timeScale at 0. Cmd_ButtonDown_NextQuest looks
 * up the quest numbered one after the current one, switches the selected data to it when allowed,
 * restores timeScale and changes scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 这个脚本用于保存结算面板的动画逻辑
/// </summary>
public class QuestData_GameFinishPanel_Rogue : MonoBehaviour
{
    [Header("结算界面相关——————————————————————————")]
    [Tooltip("关卡结束表现阶段")]
    public int QuestFinishPhase;
    [Tooltip("计时用变量")]
    public float PhaseTime;
    [Tooltip("计时器")]
    public float PhaseTimer;
    [Tooltip("这个阶段是否执行了")]
    public bool AniPlay;
    [Tooltip("这个阶段的特殊事件是否触发")]
    public bool AniEvent;
    [Tooltip("对应的动画树")]
    public Animator UIAnimator;
    [Tooltip("触发动画播放")]
    public bool AniAction;
    [Tooltip("文字描述显示")]
    public Text NowInfo_Show;
    [Tooltip("数值获取显示")]
    public Text GetCoin_Show;
    [Tooltip("关卡得分")]
    public int QuestScore;
    [Tooltip("基础收入")]
    public int BaseValue;
    [Tooltip("关卡成本")]
    public int QuestCost;
    [Tooltip("最终收入")]
    public int FinalBonas;
    [Tooltip("选关按钮")]
    public GameObject QuestSelectButton;
    [Tooltip("下一关按钮")]
    public GameObject NextQuestButton;
    [Tooltip("下一关遮罩")]
    public GameObject NextQuestMask;
    public AudioSource SoundPlayer;
    public AudioClip MoneyAudio;
    public AudioClip StarAudio;

    [Tooltip("调用场景切换组件")]
    public GC_ChangeScene ChangeSceneUnit;

    private void Start()
    {
        AniAction = true;        //反正只用刷一次，就让他处在自动刷新的条件上
    }

    private void Update()
    {
        if (AniAction)     //只调用一次
            Cmd_AniAction();
    }

    /// <summary>
    /// 执行动画
    /// </summary>
    public void Cmd_AniAction()
    {
        switch (QuestFinishPhase)       //第一阶段，展示收入
        {
            case 0:   //第一阶段，展示收入
                // On the phase's first frame the animation, label, score and sound are set once.
                // Since AniPlay is then true, counting starts in that same frame.
                if (AniPlay == false)
                {
                    UIAnimator.Play("第一阶段");    //动画调用————第一阶段
                    PhaseTime = 2;
                    AniPlay = true;
                    NowInfo_Show.text = "累计得分：";
                    GetCoin_Show.text = RogueMode_Manager.Instance.TotalScore.ToString();
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(MoneyAudio);
                }
                if (AniPlay == true)
                {
                    // Unscaled time is needed because settlement sets timeScale to 0, and scaled
                    // time would never reach PhaseTime.
                    PhaseTimer += Time.unscaledDeltaTime;        //计时推进
                    if (PhaseTimer >= PhaseTime)       //时间到，回归默认
                    {
                        PhaseTimer = 0;
                        AniPlay = false;

                        // After 2 seconds the jump to 100 makes the next frame run the final
                        // state.
                        QuestFinishPhase = 100; //跳转回归默认状态
                    }
                }

                break;
            case 100:    //最终回归状态
                NowInfo_Show.text = "累计得分：";
                // Runs only once, because AniAction is cleared just below.
                GetCoin_Show.text = RogueMode_Manager.Instance.TotalScore.ToString(); //数值修正
                AniAction = false;  //停止调用

                //解锁下一关跳转按钮
                QuestSelectButton.SetActive(true);
                // Scores are doubled stars, so a value below 2 means no star on the selected quest
                // and the mask goes over the next-quest button. The button itself is shown either
                // way.
                if (QuestData_Calculator.Instance.SelectScoreInfo.Score < 2)
                    NextQuestMask.SetActive(true);
                NextQuestButton.SetActive(true);

                UIAnimator.Play("默认阶段");  //动画调用————默认阶段

                break;
        }
    }

    public void Cmd_ButtonDown_NextQuest()
    {
        int NumNow = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        bool IsFirstQuest = false;   //判断是否刚刚走完新手教学关

        // Quest 0 is treated as the tutorial, and its successor is quest 1.
        if (NumNow == 0)
        {
            IsFirstQuest = true;     //是新手教程关卡
        }

        NumNow += 1;

        //进行搜索
        bool FindSuccess = false;

        List<QuestData> Data = QuestData_Calculator.Instance.AllQuestData;
        List<ScoreInfo> ScoreData = QuestData_Calculator.Instance.AllScoreInfo;
        // Stops at the first quest with the next number. If that quest is locked or has a
        // different MapMode the search fails, and no later entry is tried.
        foreach (QuestData item in Data)
        {
            if (item.TrueQuestNum == NumNow)
            {
                if (item.Locked == true) //关卡是锁住的
                {
                    break;
                }

                if (item.MapMode != QuestData_Calculator.Instance.SelectQuestData.MapMode)
                {
                    //如果不是统一难度的关卡，那也不行
                    break;
                }

                FindSuccess = true;
                // The break right after keeps later comparisons from reading the MapMode of the
                // newly selected quest.
                QuestData_Calculator.Instance.SelectQuestData = item;
                break;
            }
        }

        //搜索完毕，查看结果

        string MapToName = "";

        if (FindSuccess == true)
        {
            // Matches ScoreInfo by QuestNum against the new number. If none matches,
            // SelectScoreInfo keeps the previous quest's entry.
            foreach (ScoreInfo item in ScoreData)
            {
                if (item.QuestNum == NumNow)
                {
                    QuestData_Calculator.Instance.SelectScoreInfo = item;
                    break;
                }
            }

            if (IsFirstQuest == true)
            {
                //是完成新手教学的跳转，这时候需要强制设置土豆游戏
                //那么给个锁
                GC_RestartHelper.Instance.Lock = true;
                GC_RestartHelper.Instance.MapID = "MainScene_Normal"; //然后把跳转目标强行修正到MainScene_Normal场景
            }

            MapToName = "DataResetScene"; //下一个土豆小游戏的名称
            // Advances only when a next quest was found; otherwise the scene goes to MapScene with
            // the selection unchanged.
            QuestData_Calculator.Instance.NowPlayQuest += 1;
        }
        else
        {
            MapToName = "MapScene";
        }

        // Undoes the timeScale of 0 set at settlement before leaving, so the next scene does not
        // start frozen.
        Time.timeScale = 1f;
        ChangeSceneUnit.SceneID = MapToName;
        ChangeSceneUnit.Cmd_ChangeScene();
        System.GC.Collect();
    }
}
