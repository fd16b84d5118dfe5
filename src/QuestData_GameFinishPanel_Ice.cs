/*
 * Plays the end-of-level result panel and handles moving on. While AniAction is set, Update runs
 * Cmd_AniAction, a phase machine timed with unscaled time so it keeps running at timeScale 0.
 * Phase 0 plays the first animation and shows the score for two seconds. Phase 99 plays the third
 * animation and reveals the score after one second. Both end in phase 100, which shows the select
 * button, resets the animator and stops. Cmd_ButtonDown_NextQuest picks the next unlocked level of
 * the same map mode, or the map scene, restores time scale and changes scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冰淇淋关卡结束界面
/// </summary>
public class QuestData_GameFinishPanel_Ice : MonoBehaviour
{
    [Header("结算界面相关——————————————————————————")]
    [Tooltip("游戏结束界面")]
    public GameObject GameFinishPanel;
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
    [Tooltip("选关按钮")]
    public GameObject QuestSelectButton;
    [Tooltip("下一关按钮")]
    public GameObject NextQuestButton;
    [Tooltip("下一关遮罩")]
    public GameObject NextQuestMask;

    public AudioSource SoundPlayer;
    public AudioClip MoneyAudio;
    public AudioClip StarAudio;

    public int FinishType;
    [Tooltip("调用场景切换组件")]
    public GC_ChangeScene ChangeSceneUnit;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // AniAction is raised by the finish logic when it spawns this panel and lowered by phase
        // 100.
        if(AniAction == true)
        {
            Cmd_AniAction();
        }
    }

    // 命令：结算动画的实现
    public void Cmd_AniAction()
    {
        // 第一阶段
        if (QuestFinishPhase == 0)
        {
            if (AniPlay == false)
            {
                UIAnimator.Play("第一阶段");
                PhaseTime = 2.0f;
                AniPlay = true;
                NowInfo_Show.text = "赚取收入：";
                GetCoin_Show.text = QuestScore.ToString();
            }
            if (AniPlay == true)
            {
                // Scaled deltaTime is 0 while timeScale is 0, so the phase would never end without
                // unscaled time.
                PhaseTimer += Time.unscaledDeltaTime;
                // 第一阶段到此为止了
                if (PhaseTimer >= PhaseTime)
                {
                    PhaseTimer = 0;
                    AniPlay = false;
                    QuestFinishPhase = 100;
                }
            }
        } 
        // 第三阶段(没金币自己走完不结算的情况)
        else if(QuestFinishPhase == 99)
        {
            if(AniPlay == false)
            {
                UIAnimator.Play("第三阶段");
                PhaseTime = 1.5f;
                AniPlay = true;
                NowInfo_Show.text = "赚取收入：";
            }
            if(AniPlay == true)
            {
                PhaseTimer += Time.unscaledDeltaTime;
                // 过半播放数字
                if (PhaseTimer >= 1.0f && AniEvent == false)
                {
                    AniEvent = true;
                    GetCoin_Show.text = QuestScore.ToString();
                }

                // 第三阶段到此为止
                if (PhaseTimer >= PhaseTime)
                {
                    // The timer and both flags are reset so the next phase starts from zero.
                    AniEvent = false;
                    PhaseTimer = 0;
                    AniPlay = false;
                    QuestFinishPhase = 100;
                }
            }
        }
        // 结束阶段
        else if(QuestFinishPhase == 100)
        {
            NowInfo_Show.text = "赚取收入：";
            GetCoin_Show.text = QuestScore.ToString();

            // Clearing AniAction stops Update from calling this again, so phase 100 runs once per
            // trigger.
            AniAction = false;
            QuestSelectButton.SetActive(true);
            UIAnimator.Play("默认阶段");
        }
    }

    // 命令：进入下一个关卡
    public void Cmd_ButtonDown_NextQuest()
    {
        // 用当前的编号作为参考数据
        int NowQuest = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        // Levels are matched by TrueQuestNum, so the next level is the one numbered one higher,
        // e.g. 4 after 3.
        NowQuest += 1;                                                              // +1得到下一关的关卡编号
        bool SearchNextQuest = false;                                               // 是否找寻成功(是否存在下一关)

        List<QuestData> AllMap = QuestData_Calculator.Instance.AllQuestData;        // 获取当前玩家的全部地图数据
        List<ScoreInfo> AllScoreInfo = QuestData_Calculator.Instance.AllScoreInfo; // 获取当前玩家全部的分数判定条件信息
        // 判断下一关是否存在
        foreach (QuestData EachMap in AllMap)
        {
            if(EachMap.TrueQuestNum == NowQuest)
            {
                // A match that is locked or in a different map mode ends the search with no next
                // level, which leads to the map scene.
                if(EachMap.Locked || EachMap.MapMode != QuestData_Calculator.Instance.SelectQuestData.MapMode)
                {
                    break;
                }
                else
                {
                    SearchNextQuest = true;
                    QuestData_Calculator.Instance.SelectQuestData = EachMap;
                    break;
                }
            }
        }

        // 下一关存在判断
        string SceneID = "";
        if(SearchNextQuest == true)
        {
            // 对应的分数界面判定条件获取
            foreach (ScoreInfo EachScoreInfo in AllScoreInfo)
            {
                // Score thresholds are matched by QuestNum against the same next number; if none
                // matches, the earlier SelectScoreInfo stays.
                if (EachScoreInfo.QuestNum == NowQuest)
                {
                    QuestData_Calculator.Instance.SelectScoreInfo = EachScoreInfo;
                    break;
                }
            }
            SceneID = "DataResetScene";
            QuestData_Calculator.Instance.NowPlayQuest += 1;        // 正在玩的关卡数+1
        }
        else
        {
            SceneID = "MapScene";
        }



        // 执行正常模式下的进入场景模式
        Time.timeScale = 1;
        ChangeSceneUnit.SceneID = SceneID;
        ChangeSceneUnit.Cmd_ChangeScene();

        // 清理缓存
        System.GC.Collect();
    }
}
