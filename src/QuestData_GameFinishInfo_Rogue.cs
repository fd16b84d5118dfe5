/*
 * Counts failed-order and waste events during a level, decides when the level has ended, and
 * settles it once. Start looks up the two shared event records by name and resets the counters.
 * Update polls those records each frame, consumes any active one by clearing its flag, and then
 * calls ScoreInfoConfirm. The level is settled either when the quest has run and
 * QuestEventManager's QuestStart has gone back to false, or when PlayerHP reaches zero. Settlement
 * derives stars and money from QuestIncome_Now, writes the best result into the selected
 * ScoreInfo, freezes time and fills a QuestData_GameFinishPanel_Rogue, with BeenConfirmed keeping
 * it from running twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 这个脚本负责判断关卡是否已经结束，并进行分数结算
/// </summary>
public class QuestData_GameFinishInfo_Rogue : MonoBehaviour
{
    // 分数结算相关 - - - - - - - - - -

    [Header("分数结算相关——————————————————————————")]
    [Tooltip("未给齐事件")]
    public EventInfoData UnComplete;
    [Tooltip("生成废品事件")]
    public EventInfoData WasteFood;
    [Tooltip("未能完美提供菜品的次数")]
    public int NotClearCount;
    [Tooltip("生成废品的次数")]
    public int WasteCount;
    [Tooltip("判断游戏是否结束")]
    public bool ScoreConfirm;
    [Tooltip("是否进行了结算")]
    public bool BeenConfirmed;
    [Tooltip("是否有血量限制")]
    public bool HPLimit;
    public GameObject GameFinish_Prefab;         //结算界面的预制体
    [Tooltip("结算界面存储网格")]
    public Transform GameFinish_Grid;             //存储结算界面内容的网格

    // 玩家血量相关 - - - - - - - - - -

    [Header("玩家血量相关——————————————————————————")]
    [Tooltip("玩家血量")]
    public int PlayerHP;
    [Tooltip("血量图标存储网格")]
    public GameObject HP_Grid;
    [Tooltip("血量图标")]
    public GameObject HP_Prefab;

    private void Start()
    {
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        WasteFood = EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品");
        NotClearCount = 0;
        WasteCount = 0;
        ScoreConfirm = false;
        BeenConfirmed = false;

        // Every level starts at 3 HP, and HP only goes down when the selected quest has HPLimit
        // set.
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
            // An event is counted at most once per frame, because clearing Active here consumes
            // it. Two failures raised before this check runs are therefore recorded as one.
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

    public virtual void Cmd_RefreshHPIcon()
    {
        //销毁所有子对象
        for (int i = HP_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(HP_Grid.transform.GetChild(i).gameObject);
        }

        //根据当前玩家血量重新初始化包含玩家血量的道具条
        for (int i = 0; i < PlayerHP; i++)
        {
            // Builds one icon per HP point: PlayerHP 3 gives icons with HP 1, 2 and 3, and
            // PlayerHP 0 or less builds none.
            GameObject HPIcon = Instantiate(HP_Prefab, HP_Grid.transform);
            HPIcon.GetComponent<GameFinishInfo_HP>().Manager_R = this;
            HPIcon.GetComponent<GameFinishInfo_HP>().HP = i + 1;
        }
    }
    /// <summary>
    /// 结算检测
    /// </summary>
    public virtual void ScoreInfoConfirm()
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
            BeenConfirmed = true; //防止在场景消失前不断运算

            // Stars are stored doubled as 0, 2, 4 or 6. With thresholds 100/200/300, an income of
            // 250 is below only StarScore_3 and gets 4, and an income equal to a threshold counts
            // as reaching it.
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
            // Cost is 30% of income rounded up: income 105 gives 31.5, which becomes 32.
            int GetCost = Mathf.CeilToInt((float)(QuestEventManager.Instance.QuestIncome_Now * (decimal)CostValue));

            // Continuing the example, 105 - 32 = 73 is left after cost.
            int BaseValue = QuestEventManager.Instance.QuestIncome_Now - GetCost; //金额是正整数，不能有小数，直接削掉小数不要了
            if (BaseValue < 0)
                BaseValue = 0;

            //根据成绩增加额外的金额
            int BonasValue = 0;
            // BonasValue keeps the amount before the multiplier while BaseValue becomes the
            // multiplied total, and the panel receives them as BaseValue and FinalBonas. With 73
            // at two stars the final is 146, and at zero stars it is 0.
            BonasValue = BaseValue;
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

            // While timeScale is 0 the panel times its phases with unscaledDeltaTime, and its
            // next-quest button restores timeScale to 1.
            Time.timeScale = 0; //时停

            //创建结算界面
            GameObject Panel = Instantiate(GameFinish_Prefab, GameFinish_Grid.transform);
            // Resets position and scale relative to the grid after parenting, so the panel sits at
            // the grid's anchor at its own scale.
            Panel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            Panel.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            QuestData_GameFinishPanel_Rogue FinishPanel = Panel.GetComponent<QuestData_GameFinishPanel_Rogue>();
            FinishPanel.QuestScore = GetStar;
            FinishPanel.QuestCost = GetCost;
            FinishPanel.BaseValue = BonasValue;
            FinishPanel.FinalBonas = BaseValue;

            //强制关卡结束，创建结束界面
            QuestEventManager.Instance.QuestFinish = true;

            // Cleared once settlement is done; the guard against repeating it is BeenConfirmed,
            // which stays true.
            ScoreConfirm = false;
        }
    }
}
