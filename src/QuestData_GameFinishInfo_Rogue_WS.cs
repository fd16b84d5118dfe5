/*
 * Repeats QuestData_GameFinishInfo_Rogue's level-end detection and settlement in its own Start,
 * Update and overrides. Every shown step uses the same counters, guards and formulas as the base
 * class, so a change to one copy has to be made in the other by hand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 这个脚本负责判断关卡是否已经结束，并进行分数结算
/// </summary>
public class QuestData_GameFinishInfo_Rogue_WS : QuestData_GameFinishInfo_Rogue
{
    private void Start()
    {
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        WasteFood = EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品");
        NotClearCount = 0;
        WasteCount = 0;
        ScoreConfirm = false;
        BeenConfirmed = false;

        // HP resets to 3 on each load, and the HP icons are only built when the selected quest
        // limits HP.
        PlayerHP = 3;
        if (QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
        {
            HP_Grid.SetActive(true);
            Cmd_RefreshHPIcon();
        }
        else
            HP_Grid.SetActive(false);
    }

    private void Update()
    {
        //检测是否有事件发生
        if (QuestEventManager.Instance != null)
        {
            // Clearing Active consumes the event, so each flag is counted at most once per frame.
            // With HPLimit, each counted event costs one HP.
            if (UnComplete.Active == true) //未完美提供菜品事件发生，记录次数
            {
                NotClearCount += 1;
                if (QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
                    PlayerHP -= 1;
                UnComplete.Active = false; //记录结束后关闭事件，让这条子弹生命周期结束
            }
            if (WasteFood.Active == true)  //生成废品事件发生，记录次数
            {
                WasteCount += 1;
                if (QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
                    PlayerHP -= 1;
                WasteFood.Active = false; //记录结束后关闭事件，让这条子弹生命周期结束
            }

            ScoreInfoConfirm();
        }
    }

    public override void Cmd_RefreshHPIcon()
    {
        //销毁所有子对象
        for (int i = HP_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(HP_Grid.transform.GetChild(i).gameObject);
        }

        //根据当前玩家血量重新初始化包含玩家血量的道具条
        for (int i = 0; i < PlayerHP; i++)
        {
            GameObject HPIcon = Instantiate(HP_Prefab, HP_Grid.transform);
            // Each icon is given this component as Manager_R, typed as the base class, plus its
            // 1-based position.
            HPIcon.GetComponent<GameFinishInfo_HP>().Manager_R = this;
            HPIcon.GetComponent<GameFinishInfo_HP>().HP = i + 1;
        }
    }
    /// <summary>
    /// 结算检测
    /// </summary>
    public override void ScoreInfoConfirm()
    {
        //做一个检测，确保游戏开始后才开始结算
        if (QuestEventManager.Instance.QuestStart == true && ScoreConfirm == false)
            ScoreConfirm = true;

        bool TimeUp = false;

        //要么，血量归零
        if (PlayerHP <= 0)
        {
            QuestEventManager.Instance.QuestStart = false;
            TimeUp = true;
        }

        //要么时间归零，且已经进行过游戏了
        if (QuestEventManager.Instance.QuestStart == false && ScoreConfirm == true)
            TimeUp = true;  //条件达成

        //时间归零且未结算
        if (TimeUp == true && BeenConfirmed == false)
        {
            // Set first so that no later frame can reach this block again.
            BeenConfirmed = true; //防止在场景消失前不断运算

            int GetStar;
            //根据成绩判断分数
            if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_1)
                GetStar = 0;
            else if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_2)
                GetStar = 2;
            else if (QuestEventManager.Instance.QuestIncome_Now < QuestData_Calculator.Instance.SelectQuestData.StarScore_3)
                GetStar = 4;
            else
                GetStar = 6;

            //更新对应关卡的通关情况
            if (QuestData_Calculator.Instance.SelectScoreInfo.Score < GetStar)
                QuestData_Calculator.Instance.SelectScoreInfo.Score = GetStar;

            //根据分数计算收入倍率
            int NumBonas = GetStar / 2;
            if (NumBonas < 0)
                NumBonas = 0;

            //从总金额中减去成本
            float CostValue = 0.30f;  //这个数字是倍率，当前是30%
            if (CostValue < 0.1f) //如果成本设置成10%以下的数，则强制拉回到10%
                CostValue = 0.1f;
            // Income 200 costs ceil(60.0) = 60, while income 7 costs ceil(2.1) = 3, leaving 4.
            int GetCost = Mathf.CeilToInt((float)(QuestEventManager.Instance.QuestIncome_Now * (decimal)CostValue));

            int BaseValue = QuestEventManager.Instance.QuestIncome_Now - GetCost; //金额是正整数，不能有小数，直接削掉小数不要了
            // BaseValue is then multiplied in place by the star count: 73 at three stars becomes
            // 219, and at zero stars it becomes 0. BonasValue keeps the base for the panel.
            if (BaseValue < 0)
                BaseValue = 0;

            //根据成绩增加额外的金额
            int BonasValue = BaseValue;
            BaseValue *= NumBonas;

            //赋予完成度分数
            if (NotClearCount <= 0 && QuestData_Calculator.Instance.SelectScoreInfo.CompleteOrder == false)
            {
                QuestData_Calculator.Instance.SelectScoreInfo.CompleteOrder = true;
            }

            if (WasteCount <= 0 && QuestData_Calculator.Instance.SelectScoreInfo.NoWaste == false)
            {
                QuestData_Calculator.Instance.SelectScoreInfo.NoWaste = true;
            }

            // Freezes scaled time, and the panel's unscaled timer keeps running.
            Time.timeScale = 0;

            //创建结算界面
            GameObject Panel = Instantiate(GameFinish_Prefab, GameFinish_Grid.transform);
            Panel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            Panel.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            // The prefab is expected to carry QuestData_GameFinishPanel_Rogue; if it does not,
            // GetComponent returns null and the assignments below throw.
            QuestData_GameFinishPanel_Rogue FinishPanel = Panel.GetComponent<QuestData_GameFinishPanel_Rogue>();
            FinishPanel.QuestScore = GetStar;
            FinishPanel.QuestCost = GetCost;
            FinishPanel.BaseValue = BonasValue;
            FinishPanel.FinalBonas = BaseValue;

            //强制关卡结束，创建结束界面
            QuestEventManager.Instance.QuestFinish = true;

            ScoreConfirm = false;
        }
    }
}
