/*
 * Repeats the tip-target level logic of QuestData_GameFinishInfo_Tip with its own Awake, Start,
 * Update and overrides, and registers itself as the shared base-class Instance. Start keeps
 * TipValue unhalved whatever PowerUp is, and shows or hides HP_Grid according to HPLimit.
 * ScoreInfoConfirm uses a fixed multiplier of 10 and computes the payout only for the panel,
 * without adding it to Coin or calling Cmd_SaveScoreData. Finish detection in Update, the one-time
 * settlement guard and the coin helpers work as in the base class.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 调用方式
/// 
/// QuestData_GameFinishInfo_Tip.TipCount += X;
/// </summary>
public class QuestData_GameFinishInfo_Tip_WS : QuestData_GameFinishInfo_Tip
{
    private void Awake()
    {
        // 单例模式（保证只有一个）
        if (QuestData_GameFinishInfo_Tip.Instance != null)
        {
            Destroy(this);
            return;
        }

        // Assigns the base class's static field, so callers of
        // QuestData_GameFinishInfo_Tip.Instance reach this component.
        QuestData_GameFinishInfo_Tip.Instance = this;
    }

    private void Start()
    {
        // This is the static field shared with the base class, so the reset is seen by every
        // reader of QuestData_GameFinishInfo_Tip.TipCount.
        TipCount = 0;
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        WasteFood = EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品");
        NotClearCount = 0;
        WasteCount = 0;
        ScoreConfirm = false;
        BeenConfirmed = false;

        PlayerHP = 3;

        // Used as is, so a TipValue of 25 stays 25.
        TipTarget = QuestData_Calculator.Instance.SelectQuestData.TipValue;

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
        Now_Show.text = QuestData_GameFinishInfo_Tip.TipCount.ToString();
        Target_Show.text = TipTarget.ToString();
        // With TipTarget 40 and 10 tips the bar fills to 0.25.
        TargetBar.fillAmount = (float)QuestData_GameFinishInfo_Tip.TipCount / (float)TipTarget;

        //检测是否有事件发生
        if (QuestEventManager.Instance != null)
        {
            // Each event is counted at most once per frame and, with HPLimit, costs one HP.
            // PlayerHP is not floored, so both events in one frame at 1 HP leave -1.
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

        // The target check runs first, and the loss checks only apply while ScoreConfirm is false,
        // so reaching the target in the same frame as losing still counts as a win.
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

        // BeenConfirmed is set after the call and is the only thing stopping a second settlement,
        // because ScoreInfoConfirm clears ScoreConfirm.
        if (ScoreConfirm == true && BeenConfirmed == false)
        {
            ScoreInfoConfirm();
            BeenConfirmed = true; //防止在场景消失前不断运算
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
            // Icons reference this component through Manager_T, typed as the base class, and
            // receive a 1-based HP index.
            HPIcon.GetComponent<GameFinishInfo_HP>().Manager_T = this;
            HPIcon.GetComponent<GameFinishInfo_HP>().HP = i + 1;
        }
    }
    /// <summary>
    /// 计分
    /// </summary>
    public override void ScoreInfoConfirm()
    {
        int GetStar;
        //根据成绩判断分数

        if (FinishType == 0) //通关了
        {
            // A win always gives 6 and sets both completion flags, whatever the counters hold.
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
            BaseValue = QuestData_GameFinishInfo_Tip.TipCount;
            // Fixed multiplier: 12 tips become 120 for the panel, and a loss leaves both values at
            // 0.
            int NumBonas = 10;
            FinalValue = QuestData_GameFinishInfo_Tip.TipCount * NumBonas;
        }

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

        // Stars start hidden, and nothing in this method shows them.
        FinishPanel.Star_1.SetActive(false);
        FinishPanel.Star_2.SetActive(false);
        FinishPanel.Star_3.SetActive(false);

        ScoreConfirm = false;
        //使用这个小技巧，解决“游戏已暂停，但时间继续”的问题。返回时间比为0，就是彻底停了
        Time.timeScale = 0.0f;
        QuestEventManager.Instance.QuestFinish = true;
    }

    public override void Cmd_DropTip(int Pos, int value)
    {
        int ValueNeed = value;

        // value 3 drops three coins of value 1, and a value of 0 or less drops none.
        while (ValueNeed > 0)
        {
            ValueNeed--;
            Cmd_LootDrop(1, Pos);
        }
    }

    public override void Cmd_LootDrop(int CoinValue, int pos)
    {
        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin", (Coin) =>
        {
            Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
            Coin.transform.localScale = new Vector3(1, 1, 1);

            // Same jitter as the base class: an anchor x of 0 with a jitter of 15 lands between
            // -15 and 15.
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
    public override int Cmd_TipValueConfirm(string Type)
    {
        // First contained keyword wins, an unmatched name returns 0 and a null name throws.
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
