/*
 * Repeats the finish tracker's counting and settlement, with three differences: Start also shows
 * or hides the HP row depending on the quest's health limit, the cost rate is a flat 30% whatever
 * the quest number, and settlement neither adds the payout to the global coin total nor saves
 * score data. Event counting, both end conditions and the hand-off to the result panel work as in
 * the base class, and BeenConfirmed again limits settlement to one pass.
 */
using UnityEngine;

public class QuestData_GameFinishInfo_WS : QuestData_GameFinishInfo
{
    /// <summary>
    /// Shows the HP grid and fills it only on health-limited quests; otherwise the grid is hidden
    /// and left empty.
    /// </summary>
    private void Start()
    {
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        WasteFood = EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品");
        NotClearCount = 0;
        WasteCount = 0;
        ScoreConfirm = false;
        BeenConfirmed = false;
        PlayerHP = 3;

        if (QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
        {
            this.HP_Grid.SetActive(true);
            Cmd_RefreshHPIcon();          
        }
        else
        {
            this.HP_Grid.SetActive(false);
        }
    }
    /// <summary>
    /// Same per-frame flow as the base: each raised event is counted once, costs one HP only under
    /// the health limit, and is cleared before the end check runs.
    /// </summary>
    private void Update()
    {
        if (QuestEventManager.Instance != null)
        {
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
            ScoreInfoConfirm();
        }
    }

    #region HP的指令函数
    /// <summary>
    /// Same rebuild as the base: old icons are destroyed last-first, then PlayerHP new ones are
    /// made with 1-based slot numbers.
    /// </summary>
    public override void Cmd_RefreshHPIcon()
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

    /// <summary>
    /// Settles once, either when HP reaches 0 or when a quest that was seen running has stopped
    /// with no guests left.
    /// </summary>
    public override void ScoreInfoConfirm()
    {
        if (QuestEventManager.Instance.QuestStart == true && ScoreConfirm == false)
        {
            ScoreConfirm = true;
        }

        bool GetScore = false;
        // 判定是否因为生命值耗尽而提前游戏结束
        if (PlayerHP <= 0)
        {
            QuestEventManager.Instance.QuestStart = false;
            GetScore = true;
        }

        if (QuestEventManager.Instance.QuestStart == false && PlayerDataManager.Instance.Guest_Grid.transform.childCount <= 0 && ScoreConfirm == true)
        {
            GetScore = true;
        }

        if (GetScore == true && BeenConfirmed == false)
        {
            BeenConfirmed = true;

            // 检测本关的得分（分数）
            int NowScore = 0;
            // Star bands give 0, 2, 4 or 6; with thresholds 100, 200 and 300, an income of 300 or
            // more gives 6.
            if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_1)
            {
                NowScore = 0;
            }
            else if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_2)
            {
                NowScore = 2;
            }
            else if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_3)
            {
                NowScore = 4;
            }
            else
            {
                NowScore = 6;
            }

            // The stored score only goes up.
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
            float BonusMul = 0.3f;
            if (BonusMul < 0.1f)
            {
                BonusMul = 0.1f;
            }
            // Cost is income times 0.3 rounded up: an income of 55 gives 16.5, so 17, leaving a
            // net of 38.
            int ConsValue = Mathf.CeilToInt((float)(QuestEventManager.Instance.QuestIncome_Now * (decimal)BonusMul));
            int BaseIncome = QuestEventManager.Instance.QuestIncome_Now - ConsValue;
            if (BaseIncome < 0)
            {
                BaseIncome = 0;
            }
            // The unmultiplied net becomes the panel's base figure; the multiplied one is only
            // shown as the final value, as this method adds nothing to the coin total.
            int BaseIncomeValue = BaseIncome;
            // With a net of 38 and two stars (NowScore 4), the multiplier is 2 and the final
            // figure is 76.
            BaseIncome *= FinalMul;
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

            // Time is paused before the panel spawns; the panel animates on unscaled time.
            Time.timeScale = 0f;
            GameObject NowResult = Instantiate(GameFinish_Prefab, GameFinish_Grid.transform);
            NowResult.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            (NowResult.transform as RectTransform).localScale = new Vector3(1f, 1f, 1f);

            QuestData_GameFinishPanel FinishPanel = NowResult.GetComponent<QuestData_GameFinishPanel>();
            FinishPanel.QuestScore = NowScore;
            FinishPanel.QuestCost = ConsValue;
            FinishPanel.BaseValue = BaseIncomeValue;
            FinishPanel.FinalBonas = FinalIncome;
            FinishPanel.Star_1.SetActive(false);
            FinishPanel.Star_2.SetActive(false);
            FinishPanel.Star_3.SetActive(false);

            // 重置一下状态
            QuestEventManager.Instance.QuestFinish = true;
            // BeenConfirmed remains true, so resetting ScoreConfirm does not allow a second
            // settlement.
            ScoreConfirm = false;
        }
    }
}
