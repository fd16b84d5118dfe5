/*
 * Drops extra coins once enough guests have been counted. Awake keeps a single instance in the
 * static Instance. Start turns the upgrade level into a guest threshold and a coin value. Each
 * frame, Update compares NowGuestCount with the threshold. When it is reached,
 * Cmd_CoinDrop_Confirm splits the value into coin pieces, and Cmd_LootDrop takes each piece from a
 * pool and places it near a fixed coin point.
 */
using UnityEngine;

/// <summary>
/// 以顶层之名义，小費成堆
/// </summary>
public class LvUp_TopTimeChip : LvUpUnit
{
    #region 关联相关
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    #region 小費成堆相关
    [Header("小费成堆关联部分—————————————————")]
    [Tooltip("是否启动")]
    public bool Active;
    [Tooltip("需满足的高峰期客人的数量")]
    public int GuestCountValue;
    [Tooltip("获得额外小费的数量")]
    public int ChipValue;

    [Tooltip("单例化此升级项")]
    public static LvUp_TopTimeChip Instance;

    /// <summary>
    /// This class only reads the count in Update and resets it to 0 after each drop.
    /// </summary>
    public int NowGuestCount;
    #endregion

    #region

    public GameObject Coin_Prefab; 
    #endregion


    private void Awake()
    {
        // A second copy destroys only this component, not its GameObject, and leaves the first
        // instance in place.
        if (Instance != null)
        {
            //单例
            Destroy(this);
            return;
        }
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        //获取监测中心，找到对应的升级项
        if (QuestData_Calculator.Instance != null)
        {
            //初始化来源
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            #region 检查是否存在该升级项
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            #endregion

            // Effective level is NowLv minus LvUpDelay, floored at 0; only a level of 1 or more
            // sets Active.
            int Lv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (Lv < 0) { Lv = 0; }

            //检查等级
            if (Lv > 0)
            {
                Active = true;
            }

            // Levels 1 to 3 raise the payout from 2 to 4 at a threshold of 5, and levels 4 to 7
            // lower the threshold from 4 to 1 at a payout of 4. Any other level matches no case
            // and keeps the Inspector values.
            switch (Lv)
            {
                //1
                case 1:
                    GuestCountValue = 5;
                    ChipValue = 2;
                    break;
                //2
                case 2:
                    GuestCountValue = 5;
                    ChipValue = 3;
                    break;
                //3
                case 3:
                    GuestCountValue = 5;
                    ChipValue = 4;
                    break;
                //4
                case 4:
                    GuestCountValue = 4;
                    ChipValue = 4;
                    break;
                //5
                case 5:
                    GuestCountValue = 3;
                    ChipValue = 4;
                    break;
                //6
                case 6:
                    GuestCountValue = 2;
                    ChipValue = 4;
                    break;
                //7
                case 7:
                    GuestCountValue = 1;
                    ChipValue = 4;
                    break;
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Active)
        {
            // Uses >= and resets to 0, so counts past the threshold are dropped; for example,
            // threshold 3 and count 4 give one payout and a count of 0.
            if (NowGuestCount >= GuestCountValue) 
            {
                NowGuestCount = 0;
                Cmd_CoinDrop_Confirm(ChipValue);
            }
        }
    }

    #region 金币掉落函数
    /// <summary>
    /// 确认并掉落
    /// </summary>
    /// <param name="Value"></param>
    public virtual void Cmd_CoinDrop_Confirm(int Value) 
    {
        // Greedy split into pieces of 10, 5, 2 and 1: 4 becomes 2+2, 7 becomes 5+2, and 13 becomes
        // 10+2+1. A value of zero or less spawns nothing.
        int LeftValue = Value;

        //确认钞票数量
        while (LeftValue > 0)
        {
            //10
            if (LeftValue >= 10)
            {
                LeftValue -= 10;
                Cmd_LootDrop(10);
                continue;
            }
            //5
            if (LeftValue >= 5)
            {
                LeftValue -= 5;
                Cmd_LootDrop(5);
                continue;
            }
            //2
            if (LeftValue >= 2)
            {
                LeftValue -= 2;
                Cmd_LootDrop(2);
                continue;
            }
            //1
            LeftValue--;
            Cmd_LootDrop(1);
        }
    }

    /// <summary>
    /// 掉落函数
    /// </summary>
    public virtual void Cmd_LootDrop(int CoinValue)
    {
        //钞票掉落前方
        BufferPoolManager.GetInstance().GetObj("Prefab/Coin", (Coin) => 
        {
            // The pooled coin is re-parented under the coin grid, and its scale is reset to 1 so
            // it does not keep a scale from earlier use.
            Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
            //防止错位
            Coin.transform.localScale = new Vector3(1, 1, 1);
            //给予随机位置
            Vector2 RandomBasicPos = PlayerDataManager.Instance.CoinPoint[1].transform.GetComponent<RectTransform>().anchoredPosition;
            // Each axis is drawn uniformly within plus or minus CoinRandomValue around the
            // anchored position of CoinPoint[1].
            RandomBasicPos.x = Random.Range(RandomBasicPos.x - PlayerDataManager.Instance.CoinRandomValue.x, RandomBasicPos.x + PlayerDataManager.Instance.CoinRandomValue.x);
            RandomBasicPos.y = Random.Range(RandomBasicPos.y - PlayerDataManager.Instance.CoinRandomValue.y, RandomBasicPos.y + PlayerDataManager.Instance.CoinRandomValue.y);
            Coin.transform.GetComponent<RectTransform>().anchoredPosition = RandomBasicPos;
            GuestAction_UI_Coin Inst = Coin.GetComponent<GuestAction_UI_Coin>();
            // Marks the pooled coin for refresh and assigns its value, since a reused object may
            // carry earlier settings.
            Inst.Refresh = true;
            Inst.CoinValue = CoinValue;
        });

    }

    #endregion
}
