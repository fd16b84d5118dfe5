/*
 * Runs a tip-target level in which tips are added from elsewhere to the static TipCount. The level
 * is won when TipCount reaches TipTarget, and lost when time runs out after the quest started or
 * when HP reaches zero. Awake registers a single Instance, and Start resets the counters and
 * derives TipTarget from the selected quest. Update refreshes the progress bar, consumes failure
 * and waste events, picks FinishType and calls ScoreInfoConfirm once. Settlement awards 6 or 0
 * doubled stars, adds coins on a win, saves, freezes time and fills the panel. Cmd_DropTip and
 * Cmd_LootDrop spawn pooled coin visuals, and Cmd_TipValueConfirm maps a dish name to a tip.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 调用方式
/// 
/// QuestData_GameFinishInfo_Tip.TipCount += X;
/// </summary>
public class QuestData_GameFinishInfo_Tip : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Later instances destroy only their component, so their
    /// GameObject stays in the scene.
    /// </summary>
    public static QuestData_GameFinishInfo_Tip Instance;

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
    [Tooltip("开始确认关卡是否结束")]
    public bool StartConfirm;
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

    // 结算模块

    [Header("结算模块——————————————————————————")]
    [Tooltip("小费收入")]
    public static int TipCount;
    [Tooltip("小费收入")]
    public int TipTarget;
    [Tooltip("结算类型。   0：通关   1：未通关")]
    public int FinishType;


    // 界面模块

    [Header("UI模块——————————————————————————")]
    public Image TargetBar;
    public Text Target_Show;
    public Text Now_Show;
    public GameObject Coin_Prefab;

    private void Awake()
    {
        // 单例模式（保证只有一个）
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;
    }

    private void Start()
    {
        TipCount = 0;
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        WasteFood = EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品");
        NotClearCount = 0;
        WasteCount = 0;
        ScoreConfirm = false;
        BeenConfirmed = false;
        PlayerHP = 3;

        TipTarget = QuestData_Calculator.Instance.SelectQuestData.TipValue;

        // Without PowerUp the target is halved with integer division, so a TipValue of 25 becomes
        // 12.
        if (QuestData_Calculator.Instance.PowerUp == false)
            TipTarget /= 2;

        // HP_Grid's active state is not changed here; only its icons are rebuilt.
        if (QuestData_Calculator.Instance.SelectQuestData.HPLimit == true)
            Cmd_RefreshHPIcon();
    }

    private void Update()
    {
        Now_Show.text = QuestData_GameFinishInfo_Tip.TipCount.ToString();
        Target_Show.text = TipTarget.ToString();
        // Float division: 9 tips toward a target of 12 fill 0.75. A TipTarget of 0 gives Infinity
        // or NaN, and since 0 >= 0 such a level counts as won on its first frame.
        TargetBar.fillAmount = (float)QuestData_GameFinishInfo_Tip.TipCount / (float)TipTarget;

        //检测是否有事件发生
        if (QuestEventManager.Instance != null)
        {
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
        }

        // The checks run in priority order. Reaching the target is tested first, and the later
        // checks fire only while ScoreConfirm is still false, so a target reached in the same
        // frame as a time-out or HP loss counts as a win.
        if (ScoreConfirm == false)
        {
            //游戏结束检测

            // 满足以下情况的时候

            if (QuestData_GameFinishInfo_Tip.TipCount >= TipTarget)     //达成条件1：小费达标
            {
                ScoreConfirm = true;   //游戏已经成功结束
                FinishType = 0; //通关类型
            }

            //确认游戏已经开始
            if (QuestEventManager.Instance.QuestStart == true && StartConfirm == false)
                StartConfirm = true;

            //要么时间归零，且已经进行过游戏了
            //以及 游戏是否已经正常运行了
            if (QuestEventManager.Instance.QuestStart == false && StartConfirm == true && ScoreConfirm == false)
            {
                ScoreConfirm = true;  //条件达成
                FinishType = 1; //未通关类型
            }

            //要么，血量归零
            if (PlayerHP <= 0 && ScoreConfirm == false)
            {
                ScoreConfirm = true;  //条件达成
                FinishType = 1; //未通关类型
            }
        }

        // ScoreInfoConfirm resets ScoreConfirm to false, and the tip check could set it again.
        // BeenConfirmed, set right after, is what stops a second settlement.
        if (ScoreConfirm == true && BeenConfirmed == false)
        {
            ScoreInfoConfirm();
            BeenConfirmed = true; //防止在场景消失前不断运算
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
            GameObject HPIcon = Instantiate(HP_Prefab, HP_Grid.transform);
            HPIcon.GetComponent<GameFinishInfo_HP>().Manager_T = this;
            HPIcon.GetComponent<GameFinishInfo_HP>().HP = i + 1;
        }
    }
    /// <summary>
    /// 计分
    /// </summary>
    public virtual void ScoreInfoConfirm()
    {
        int GetStar;
        //根据成绩判断分数

        if (FinishType == 0) //通关了
        {
            // A win always gives 6 (three stars) and sets CompleteOrder and NoWaste whatever
            // NotClearCount and WasteCount hold. A loss gives 0.
            GetStar = 6;  //真的只有通关才能获得3星

            QuestData_Calculator.Instance.SelectScoreInfo.CompleteOrder = true;
            QuestData_Calculator.Instance.SelectScoreInfo.NoWaste = true;
        }
        else
            GetStar = 0;  //其他情况只能得到0星

        //更新对应关卡的通关情况
        if (QuestData_Calculator.Instance.SelectScoreInfo.Score < GetStar)
            QuestData_Calculator.Instance.SelectScoreInfo.Score = GetStar;

        int BaseValue = 0;
        int FinalValue = 0;
        if (FinishType == 0) //通关了
        {
            BaseValue = TipCount;
            // The multiplier is TrueQuestNum rounded up to the next multiple of 10: quest 13 gives
            // 20, quest 20 stays 20 and quest 0 gives 0. With 15 tips on quest 13, the payout is
            // 300 coins.
            int NumBonas = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
            NumBonas = Mathf.CeilToInt((float)NumBonas / 10) * 10;
            FinalValue = TipCount * NumBonas;
            QuestData_Calculator.Instance.Coin += FinalValue;
        }

        // Runs for both outcomes, after the score and any coins have been updated.
        QuestData_Calculator.Instance.Cmd_SaveScoreData();

        //创建结算界面
        GameObject Panel = Instantiate(GameFinish_Prefab, GameFinish_Grid.transform);
        Panel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        Panel.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        QuestData_GameFinishPanel_Tip FinishPanel = Panel.GetComponent<QuestData_GameFinishPanel_Tip>();
        FinishPanel.QuestScore = GetStar;
        FinishPanel.TipTarget = TipTarget;
        FinishPanel.FinishType = FinishType;
        FinishPanel.BaseValue = BaseValue;
        FinishPanel.FinalBonas = FinalValue;

        // All three star objects start hidden, and nothing in this method shows them.
        FinishPanel.Star_1.SetActive(false);
        FinishPanel.Star_2.SetActive(false);
        FinishPanel.Star_3.SetActive(false);

        ScoreConfirm = false;
        //使用这个小技巧，解决“游戏已暂停，但时间继续”的问题。返回时间比为0，就是彻底停了
        Time.timeScale = 0.0f;
        QuestEventManager.Instance.QuestFinish = true;
    }

    public virtual void Cmd_DropTip(int Pos, int value)
    {
        int ValueNeed = value;

        // Drops value coins of 1 each: value 4 spawns four coins, and zero or a negative value
        // spawns none.
        while (ValueNeed > 0)
        {
            ValueNeed--;
            Cmd_LootDrop(1, Pos);
        }
    }

    public virtual void Cmd_LootDrop(int CoinValue, int pos)
    {
        // The pool hands the coin to this callback, so the setup below runs when GetObj invokes
        // it.
        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin", (Coin) =>
        {
            Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
            Coin.transform.localScale = new Vector3(1, 1, 1);

            // Places the coin at the anchor of CoinPoint[pos], jittered by up to CoinRandomValue
            // on each axis. An anchor of (100, 50) with jitter (20, 10) lands it in x 80 to 120
            // and y 40 to 60, and pos must be a valid CoinPoint index.
            Vector2 PosNow = PlayerDataManager.Instance.CoinPoint[pos].transform.GetComponent<RectTransform>().anchoredPosition;
            PosNow.x = Random.Range(PosNow.x - PlayerDataManager.Instance.CoinRandomValue.x, PosNow.x + PlayerDataManager.Instance.CoinRandomValue.x);
            PosNow.y = Random.Range(PosNow.y - PlayerDataManager.Instance.CoinRandomValue.y, PosNow.y + PlayerDataManager.Instance.CoinRandomValue.y);
            Coin.transform.GetComponent<RectTransform>().anchoredPosition = PosNow;
            GuestAction_UI_Coin CoinUnit = Coin.GetComponent<GuestAction_UI_Coin>();
            CoinUnit.Refresh = true;
            CoinUnit.Type = 3;      //主角金币
            CoinUnit.CoinValue = CoinValue;
        });
    }

    /// <summary>
    /// 根据菜品类型返回对应的小费数值
    /// </summary>
    public virtual int Cmd_TipValueConfirm(string Type)
    {
        // Keywords are tested in order and the first one contained in the name wins, so a name
        // holding both the first and the second keyword returns 3. An unmatched name returns 0,
        // and a null name throws.
        if (Type.Contains("汉堡"))
            return 3;
        else if (Type.Contains("薯条"))
            return 2;
        else if (Type.Contains("饮料"))
            return 2;
        else if (Type.Contains("沙拉"))
            return 2;

        return 0;
    }
}
