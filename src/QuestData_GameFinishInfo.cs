/*
 * Tracks mistakes during a quest and, once it ends, turns the run's income into a star score and a
 * coin payout. Start looks up two shared event objects by name and resets the counters. Update
 * consumes each raised event flag, counts it and, on health-limited quests, takes one HP, then
 * calls ScoreInfoConfirm every frame. ScoreInfoConfirm settles the level when HP runs out or when
 * a started quest has stopped with no guests left: it pays coins, records bests, saves, pauses
 * time and spawns the result panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestData_GameFinishInfo : MonoBehaviour
{
    [Header("分数结算相关——————————————————————————")]
    [Tooltip("未给齐事件")]public EventInfoData UnComplete;
    [Tooltip("生成废品事件")] public EventInfoData WasteFood;
    [Tooltip("未能完美提供菜品的次数")]public int NotClearCount;
    [Tooltip("生成废品的次数")]public int WasteCount;
    /// <summary>
    /// Latches true once the quest has been seen running, so the normal end check cannot fire
    /// before play begins.
    /// </summary>
    [Tooltip("判断游戏是否结束")]public bool ScoreConfirm;
    /// <summary>
    /// Set when settlement runs and not cleared here, so the payout and panel happen only once per
    /// component.
    /// </summary>
    [Tooltip("是否进行了结算")]public bool BeenConfirmed;
    [Tooltip("血量限制")] public bool HPLimit;
    public GameObject GameFinish_Prefab;
    [Tooltip("结算界面存储网格")]
    public Transform GameFinish_Grid;

    [Header("玩家血量相关——————————————————————————")]
    [Tooltip("玩家血量")]public int PlayerHP;
    [Tooltip("血量图标存储网格")] public GameObject HP_Grid;
    [Tooltip("血量图标")]public GameObject HP_Prefab; 


    private void Start()
    {
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        WasteFood = EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品");
        NotClearCount = 0;
        WasteCount = 0;
        ScoreConfirm = false;
        BeenConfirmed = false;
        PlayerHP = 3;

        if(QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
        {
            Cmd_RefreshHPIcon();
        }
    }
    private void Update()
    {
        if (QuestEventManager.Instance != null)
        {
            // A flag raised several times between two frames is counted once, because it is
            // cleared as soon as it is read.
            if (UnComplete.Active == true)
            {
                NotClearCount++;
                if (QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
                {
                    PlayerHP--;
                }
                UnComplete.Active = false;
            }

            if (WasteFood.Active == true)
            {
                WasteCount++;
                if (QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
                {
                    PlayerHP--;
                }
                WasteFood.Active = false;
            }
            // Called every frame; the end conditions and BeenConfirmed inside decide whether
            // anything happens.
            ScoreInfoConfirm();
        }
    }

    #region HP的指令函数
    /// <summary>
    /// Destroys every current icon, last child first, then creates one icon per remaining HP, each
    /// given this manager and its 1-based slot. Destroy is deferred to the end of the frame, so old
    /// icons still count as children until then. With PlayerHP at 0 or below no icons are made.
    /// </summary>
    public virtual void Cmd_RefreshHPIcon()
    {
        // 先清除旧图标
        for (int i = HP_Grid.transform.childCount - 1; i >= 0; i--) 
        {
            Destroy(HP_Grid.transform.GetChild(i).gameObject);
        }

        // 再添加新图标
        for (int i = 0; i < PlayerHP; i++)
        {
            GameObject NewItem = Instantiate(HP_Prefab, HP_Grid.transform);
            NewItem.GetComponent<GameFinishInfo_HP>().Manager_N = this;
            NewItem.GetComponent<GameFinishInfo_HP>().HP = i + 1;
        }
    }
    #endregion

    public virtual void ScoreInfoConfirm()
    {
        if(QuestEventManager.Instance.QuestStart == true && ScoreConfirm == false)
        {
            ScoreConfirm = true;
        }

        bool GetScore = false;
        // 判定是否因为生命值耗尽而提前游戏结束
        if(PlayerHP <= 0)
        {
            QuestEventManager.Instance.QuestStart = false;
            GetScore = true; 
        }

        // Normal end: the quest has stopped, no guest objects remain under the grid, and the quest
        // was seen running at least once.
        if(QuestEventManager.Instance.QuestStart == false && PlayerDataManager.Instance.Guest_Grid.transform.childCount <= 0 && ScoreConfirm == true)
        {
            GetScore = true;
        }

        if(GetScore == true && BeenConfirmed == false)
        {
            BeenConfirmed = true;

            // 检测本关的得分（分数）
            int NowScore = 0; 
            // Income is banded against the three star thresholds into 0, 2, 4 or 6; with
            // thresholds 100, 200 and 300, an income of 250 gives 4.
            if(QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_1)
            {
                NowScore = 0;
            }
            else if(QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_2)
            {
                NowScore = 2;
            }
            else if(QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_3)
            {
                NowScore = 4;
            }
            else
            {
                NowScore = 6;
            }

            // Only a better result replaces the stored score.
            if (QuestData_Calculator.Instance.SelectScoreInfo.Score < NowScore)
            {
                QuestData_Calculator.Instance.SelectScoreInfo.Score = NowScore;
            }

            // 计算倍率分数
            int FinalMul = NowScore / 2;
            if (FinalMul < 0)
            {
                FinalMul = 0;
            }

            // 计算成本和去成本后的实际收益
            float BonusMul = 0.3f - (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - 1) * 0.01f;
            // The cost rate is 30% on quest 1 and drops by one point per later quest, floored at
            // 10%: quest 11 gives 0.2, quest 21 and later 0.1.
            if(BonusMul < 0.1f)
            {
                BonusMul = 0.1f;
            }
            // Cost is income times the rate, rounded up; converting the float rate to decimal
            // keeps seven significant digits, so 0.3f multiplies as 0.3 and an income of 1000
            // costs 300.
            int ConsValue = Mathf.CeilToInt((float)(QuestEventManager.Instance.QuestIncome_Now * (decimal)BonusMul));
            int BaseIncome = QuestEventManager.Instance.QuestIncome_Now - ConsValue;
            // Net income is kept at 0 or above, stored unmultiplied for the panel, then multiplied
            // by NowScore / 2 (0 to 3): a net of 700 with three stars pays 2100, with no stars
            // nothing.
            if(BaseIncome < 0)
            {
                BaseIncome = 0;
            }
            int BaseIncomeValue = BaseIncome;
            BaseIncome *= FinalMul;

            // 向全局金钱内返还收入
            QuestData_Calculator.Instance.Coin += BaseIncome;
            int FinalIncome = BaseIncome;

            // 更新关卡在外部的记录数据
            if (NotClearCount <= 0 && QuestData_Calculator.Instance.SelectScoreInfo.CompleteOrder == false) 
            {
                QuestData_Calculator.Instance.SelectScoreInfo.CompleteOrder = true;
            }
            if (WasteCount <= 0 && QuestData_Calculator.Instance.SelectScoreInfo.NoWaste == false)
            {
                QuestData_Calculator.Instance.SelectScoreInfo.NoWaste = true;
            }

            // 把保存数据的指令放在这个if语句里面，只有关卡完成的时候才能用
            QuestData_Calculator.Instance.Cmd_SaveScoreData();

            // 生成结算用的UI动画
            Time.timeScale = 0f;
            // Time is frozen just before the panel appears, so the panel has to time its animation
            // with unscaled time.
            GameObject NowResult = Instantiate(GameFinish_Prefab, GameFinish_Grid.transform);
            NowResult.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            (NowResult.transform as RectTransform).localScale = new Vector3(1f, 1f, 1f);

            QuestData_GameFinishPanel FinishPanel = NowResult.GetComponent<QuestData_GameFinishPanel>();
            FinishPanel.QuestScore = NowScore;
            FinishPanel.QuestCost = ConsValue;
            FinishPanel.BaseValue = BaseIncomeValue;
            FinishPanel.FinalBonas = FinalIncome;
            // Stars start hidden; the panel turns them on from QuestScore during its animation.
            FinishPanel.Star_1.SetActive(false);
            FinishPanel.Star_2.SetActive(false);
            FinishPanel.Star_3.SetActive(false);

            // 重置一下状态
            QuestEventManager.Instance.QuestFinish = true;
            // BeenConfirmed stays true, so resetting ScoreConfirm does not let a later frame
            // settle again.
            ScoreConfirm = false;
        }
    }
}
