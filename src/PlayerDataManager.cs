/*
 * Spawns guests for one level and keeps them queued. Update runs only while
 * QuestEventManager.QuestStart is true. It adds time to a timer, and once the timer passes the
 * current interval it calls Cmd_CreatGuest. Cmd_CreatGuest picks a weighted guest type,
 * instantiates it under Guest_Grid, adds it to a GuestLine and to the flat GuestList, and then
 * lays out every line again through Cmd_TopLineConfirm. The same Update also advances the thief
 * and pest timers through Cmd_SPEventConfirm. SPTypeList and BeforeSPEvent are shared lists:
 * entries are added here and block another arrival of that type until something removes them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家数据管理器：排队的队伍，以及营业时把客人带进队伍
/// While the level is open (QuestEventManager.QuestStart) a guest comes every GuestCreatTime
/// seconds (faster in the TopTimeCount peak periods), of a type from GuestInfoList that is unlocked
/// for this level, into the shortest line that has room. Cmd_TopLineConfirm gives every guest its
/// place: the first of each line is at the head (TopLineActive) at LinePoint, the others behind.
/// Also holds the coin drop points (one per line) and the difficulty: Cmd_HardInfoConfirm is the
/// number of dishes a guest orders.
/// Special guests (GuestInfo.Special) come one of a type at a time; a level whose QuestData lists
/// guest types (GuestTypeList) brings only those special guests, thieves and pests, the first
/// listed as its first guest. A guest type with a partner (GuestInfo.PartnerType) brings the partner along into
/// another line.
/// </summary>
public class PlayerDataManager : MonoBehaviour
{
    public static PlayerDataManager Instance;

    [Header("排队相关——————————————————————")]
    [Tooltip("排队的队伍，编号与序号相同")]
    public List<GuestLine> GuestLineList = new List<GuestLine>();
    [Tooltip("正在排队的客人")]
    public List<GameObject> GuestList = new List<GameObject>();
    [Tooltip("客人存储网格（客人都在它下面）")]
    public GameObject Guest_Grid;
    [Tooltip("客人入场点")]
    public RectTransform EnterPoint;
    [Tooltip("客人离场点")]
    public RectTransform ExitPoint;
    [Tooltip("每条队伍最多几位客人")]
    public int MaxLineGuestCount = 3;

    [Header("客人生成——————————————————————")]
    [Tooltip("本场景可以出现的客人类型")]
    public List<GuestInfo> GuestInfoList = new List<GuestInfo>();
    [Tooltip("客人到来的间隔（最短，最长）")]
    public Vector2 GuestCreatTime = new Vector2(4, 8);
    [Tooltip("距离下一位客人到来的时间")]
    public float NowCreatTime;
    [Tooltip("客人到来计时器")]
    public float CreatTimer;
    [Tooltip("本关已到来的客人数")]
    public int GuestCount;

    [Header("订单难度——————————————————————")]
    [Tooltip("每位客人最少点几份菜")]
    public int MinOrderCount = 1;
    [Tooltip("每位客人最多点几份菜")]
    public int MaxOrderCount = 3;
    [Tooltip("每过多少关，点菜份数上限加一")]
    public int OrderGrowValue = 5;

    [Header("高峰期——————————————————————")]
    [Tooltip("本关的高峰期次数")]
    public int TopTimeCount;
    [Tooltip("每次高峰期的时长")]
    public float TopTimeLength = 10;
    [Tooltip("高峰期客人到来间隔的倍率")]
    public float TopTimeRate = 0.5f;
    [Tooltip("现在是否是高峰期")]
    public bool TopTimeActive;

    [Header("货币掉落——————————————————————")]
    [Tooltip("货币掉落点，每条队伍一个")]
    public List<GameObject> CoinPoint = new List<GameObject>();
    [Tooltip("货币掉落的随机范围")]
    public Vector2 CoinRandomValue = new Vector2(40, 20);

    [Header("特殊事件——————————————————————")]
    [Tooltip("场上已有的特殊顾客类型（同一类型同时只来一位）")]
    public List<int> SPTypeList = new List<int>();
    [Tooltip("进行中的特殊事件")]
    public List<int> BeforeSPEvent = new List<int>();
    [Tooltip("本关可能出现的小偷与害虫")]
    public List<SPEventInfo> SPEventList = new List<SPEventInfo>();
    [Tooltip("小偷与害虫的存储网格")]
    public GameObject SPEvent_Grid;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            // A later duplicate removes only this component and leaves the first manager as
            // Instance.
            Destroy(this);
            return;
        }
        Instance = this;
    }

    private void Start()
    {
        for (int i = 0; i < GuestLineList.Count; i++)
        {
            // LineCount comes from the line's position in GuestLineList, so a guest's StayPoint is
            // the index of its line in that list.
            GuestLineList[i].LineCount = i;
        }
        // 开门后马上来第一位客人
        NowCreatTime = 0;
        // With NowCreatTime at 0, the first Update after QuestStart turns true spawns a guest at
        // once.
        CreatTimer = 0;
    }

    private void Update()
    {
        QuestEventManager Quest = QuestEventManager.Instance;
        if (Quest == null || !Quest.QuestStart)
        {
            // The peak flag is cleared outside service time, so any Cmd_ReturnShortLine call made
            // then uses the plain MaxLineGuestCount capacity.
            TopTimeActive = false;
            return;
        }

        // The peak flag is computed before the spawn check, so the line capacity and the interval
        // scaling in this frame both use the current peak state.
        TopTimeActive = Cmd_TopTimeConfirm(Quest.QuestTimer, Quest.QuestTime);
        Cmd_SPEventConfirm();
        CreatTimer += Time.deltaTime;
        // The scaling is applied when comparing, not when the interval is drawn. For example, a 6
        // s interval needs only 3 s with TopTimeRate 0.5, so a peak that begins can release a
        // guest who was still waiting to spawn.
        if (CreatTimer >= NowCreatTime * (TopTimeActive ? TopTimeRate : 1))
        {
            // If no guest comes, because every line is full or no type is available, the timer is
            // not reset and a spawn is tried again every frame until one succeeds.
            if (Cmd_CreatGuest() != null)
            {
                CreatTimer = 0;
                // The float Random.Range includes both ends, so the next interval lies between
                // GuestCreatTime.x and GuestCreatTime.y inclusive.
                NowCreatTime = Random.Range(GuestCreatTime.x, GuestCreatTime.y);
            }
        }
    }

    #region 客人生成
    /// <summary>
    /// 带一位客人进入最短的队伍；队伍都满了或没有可来的客人时返回空
    /// </summary>
    public GuestAction Cmd_CreatGuest()
    {
        return Cmd_CreatGuest(Cmd_ReturnRandomGuestInfo());
    }

    /// <summary>
    /// 带一位这种客人（和他的同伴）进入最短的队伍；队伍都满了时返回空
    /// </summary>
    public GuestAction Cmd_CreatGuest(GuestInfo Info, int Number = -1)
    {
        // A full set of lines or a null Info returns before anything is instantiated. This
        // includes a partner type that is missing from GuestInfoList.
        GuestLine Line = Cmd_ReturnShortLine();
        if (Line == null || Info == null || Guest_Grid == null)
        {
            return null;
        }

        GameObject NewGuest = Instantiate(Info.Guest_Prefab, Guest_Grid.transform);
        // 工坊场景的客人名为"WS_<预制体>(Clone)_<编号>"，同伴与带他来的客人同号
        if (Number < 0)
        {
            // The default number is GuestCount before it is increased, so the first guest of a
            // level is 0. A partner receives the leader's Number explicitly.
            Number = GuestCount;
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("WS_"))
        {
            NewGuest.name = "WS_" + NewGuest.name + "_" + Number;
        }
        GuestAction Guest = NewGuest.GetComponent<GuestAction>();
        Guest.Manager = this;
        Guest.CurrectGuestInfo = Info;
        Guest.StayPoint = Line.LineCount;
        Guest.GuestPhase = 0;
        // followPosition starts at the entry point, which differs from any line place, so the
        // Cmd_TopLineConfirm call below always sends the new guest walking to its place.
        Vector2 Enter = EnterPoint != null ? EnterPoint.anchoredPosition : Vector2.zero;
        Guest.GuestRect.anchoredPosition = Enter;
        Guest.StartPoint = Enter;
        Guest.followPosition = Enter;

        Line.GuestList.Add(Guest);
        GuestList.Add(NewGuest);
        // GuestCount counts every guest created, partners included, so a leader with a partner
        // raises it by two.
        GuestCount++;
        if (Info.Special)
        {
            // Adding the type here is what makes Cmd_ReturnRandomGuestInfo skip this special type
            // while the guest is present.
            SPTypeList.Add(Info.GuestType);
        }
        // The leader is laid out first. The partner's own call lays the lines out again after the
        // partner joins.
        Cmd_TopLineConfirm();
        if (Info.PartnerType >= 0)
        {
            // The partner goes through the same shortest-line choice. The leader already counts in
            // its own line, so when that line was one of the shortest, the partner goes elsewhere.
            // If every line is now full, the partner is not created but the leader is still
            // returned.
            Cmd_CreatGuest(GuestInfoList.Find((GuestInfo g) => g.GuestType == Info.PartnerType), Number);
        }
        return Guest;
    }

    /// <summary>
    /// 人最少且未满的队伍（人数相同时随机）
    /// </summary>
    public GuestLine Cmd_ReturnShortLine()
    {
        List<GuestLine> Able = new List<GuestLine>();
        int Min = int.MaxValue;
        // 排队有序：高峰期每条队伍多排Lv位客人
        int MaxCount = MaxLineGuestCount + (TopTimeActive && LvUp_TopTimeLine.Instance != null ? LvUp_TopTimeLine.Instance.Lv : 0);
        foreach (GuestLine Line in GuestLineList)
        {
            int Count = Line.GuestList.Count;
            // Longer lines are skipped, and a new lower count restarts the candidate list. With
            // counts 1, 0, 0, the two empty lines remain and one of them is picked at random.
            if (Count >= MaxCount || Count > Min)
            {
                continue;
            }
            if (Count < Min)
            {
                Min = Count;
                Able.Clear();
            }
            Able.Add(Line);
        }
        return Able.Count > 0 ? Able[Random.Range(0, Able.Count)] : null;
    }

    /// <summary>
    /// 按权重随机一种本关可以出现的客人
    /// </summary>
    public GuestInfo Cmd_ReturnRandomGuestInfo()
    {
        List<GuestInfo> Able = new List<GuestInfo>();
        // Filtering comes before weighting. Types with no prefab or still locked are dropped, and
        // so are special types that the level's list does not name. Non-special types still come
        // when a list exists.
        List<int> LevelTypes = Cmd_ReturnLevelTypes();
        int Total = 0;
        foreach (GuestInfo Info in GuestInfoList)
        {
            if (Info.Guest_Prefab == null || !Cmd_GuestUnlockConfirm(Info.GuestType))
            {
                continue;
            }
            if (Info.Special && LevelTypes != null && !LevelTypes.Contains(Info.GuestType))
            {
                continue;
            }
            // 列出特殊顾客的关卡以第一位列出的客人开场
            if (LevelTypes != null && GuestCount == 0 && Info.GuestType == LevelTypes[0])
            {
                return Info;
            }
            if (Info.Special && SPTypeList.Contains(Info.GuestType))
            {
                continue;
            }
            Able.Add(Info);
            Total += Mathf.Max(Info.GuestRate, 0);
        }
        if (Able.Count == 0)
        {
            return null;
        }
        // If every weight is zero or negative, each available type has an equal chance.
        if (Total <= 0)
        {
            return Able[Random.Range(0, Able.Count)];
        }
        // The weighted walk works like this: with rates 3 and 1, Total is 4. A Pick of 0 to 2
        // drops below zero on the first type, and a Pick of 3 lands on the second.
        int Pick = Random.Range(0, Total);
        foreach (GuestInfo Info in Able)
        {
            Pick -= Mathf.Max(Info.GuestRate, 0);
            if (Pick < 0)
            {
                return Info;
            }
        }
        return Able[Able.Count - 1];
    }

    /// <summary>
    /// 本关列出的特殊顾客、小偷和害虫类型；没有列出时返回空（所有已解锁的都可以来）
    /// </summary>
    public List<int> Cmd_ReturnLevelTypes()
    {
        QuestData_Calculator Data = QuestData_Calculator.Instance;
        // An empty GuestTypeList counts as no list, so every unlocked type can come.
        if (Data == null || Data.SelectQuestData == null || Data.SelectQuestData.GuestTypeList.Count == 0)
        {
            return null;
        }
        return Data.SelectQuestData.GuestTypeList;
    }

    /// <summary>
    /// 这类客人在本关是否已解锁（没有登记解锁关卡的类型总是可以来）
    /// </summary>
    public bool Cmd_GuestUnlockConfirm(int GuestType)
    {
        if (QuestData_Calculator.Instance == null || QuestData_Calculator.Instance.SelectQuestData == null)
        {
            return true;
        }
        // The first entry with a matching GuestID decides. For example, an UnlockQuest of 5
        // unlocks the type from TrueQuestNum 5 onwards.
        foreach (GuestTypeInfo Type in QuestData_Calculator.Instance.AllGuestInfo)
        {
            if (Type.GuestID == GuestType)
            {
                return Type.UnlockQuest <= QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
            }
        }
        return true;
    }

    /// <summary>
    /// 现在是否处于高峰期：高峰期均匀分布在营业时间里
    /// </summary>
    public bool Cmd_TopTimeConfirm(float NowTime, float QuestTime)
    {
        for (int i = 0; i < TopTimeCount; i++)
        {
            // Peak centres are spaced evenly. For example, QuestTime 120 with two peaks gives
            // centres at 40 and 80, and with TopTimeLength 10 the peaks run from 35 to 45 and from
            // 75 to 85. The centres are symmetric, so this holds whether the timer counts up or
            // down.
            float Center = QuestTime * (i + 1) / (TopTimeCount + 1);
            if (Mathf.Abs(NowTime - Center) <= TopTimeLength / 2)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 本关每位客人点几份菜：关卡越靠后上限越高
    /// </summary>
    public int Cmd_HardInfoConfirm()
    {
        int QuestNum = 0;
        if (QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.SelectQuestData != null)
        {
            QuestNum = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        }
        // TrueQuestNum / OrderGrowValue uses integer division. For example, with Min 1, Max 3 and
        // a growth value of 5, level 7 gives an upper limit of 2, level 12 gives 3, and level 20
        // gives 5, which is clamped to 3.
        int Max = MinOrderCount + QuestNum / Mathf.Max(OrderGrowValue, 1);
        Max = Mathf.Clamp(Max, MinOrderCount, Mathf.Max(MaxOrderCount, MinOrderCount));
        // The integer Random.Range excludes its upper bound, so the +1 lets the count reach Max.
        return Random.Range(MinOrderCount, Max + 1);
    }
    #endregion

    #region 特殊事件
    /// <summary>
    /// 小偷与害虫：本关已解锁、不在场的每一种，不在场满ActiveTime秒就来一个
    /// </summary>
    public void Cmd_SPEventConfirm()
    {
        int QuestNum = 0;
        if (QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.SelectQuestData != null)
        {
            QuestNum = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
        }
        List<int> LevelTypes = Cmd_ReturnLevelTypes();
        foreach (SPEventInfo Event in SPEventList)
        {
            int ID = Event.Info.GuestType;
            // && binds tighter than ||, so the last clause applies only when a level list exists.
            // A type that is present or active is skipped, and its timer pauses, so the timer
            // counts only time spent absent.
            if (Event.UnlockQuest > QuestNum || SPTypeList.Contains(ID) || BeforeSPEvent.Contains(ID) || LevelTypes != null && !LevelTypes.Contains(ID))
            {
                continue;
            }
            Event.Timer += Time.deltaTime;
            // A burger thief with no shelf burger leaves its timer above ActiveTime, so it tries
            // again every frame until a burger appears.
            if (Event.Timer >= Event.ActiveTime && Cmd_CreatSPEvent(Event.Info))
            {
                // 一帧只来一个：小偷到下一帧的Start才锁定汉堡，同一帧的另一个小偷会选中同一个
                Event.Timer = 0;
                return;
            }
        }
    }

    /// <summary>
    /// 带来一个小偷或害虫，设好它Start要读的字段；偷汉堡的小偷要货架上有汉堡，没有就返回假
    /// </summary>
    public bool Cmd_CreatSPEvent(GuestInfo Info)
    {
        GameObject Burger = null;
        if (Info.Guest_Prefab.GetComponent<BurgerThiefAction>() != null)
        {
            Burger = Cmd_ReturnShelveBurger();
            if (Burger == null)
            {
                return false;
            }
        }

        GameObject Unit = Instantiate(Info.Guest_Prefab, SPEvent_Grid.transform);
        BurgerThiefAction BurgerThief = Unit.GetComponent<BurgerThiefAction>();
        ThiefAction CoinThief = Unit.GetComponent<ThiefAction>();
        WormActicon Worm = Unit.GetComponent<WormActicon>();
        if (BurgerThief != null)
        {
            BurgerThief.Manager = this;
            BurgerThief.GuestInfo = Info;
            BurgerThief.CurrectBurger = Burger;
        }
        if (CoinThief != null)
        {
            CoinThief.Manager = this;
            CoinThief.GuestInfo = Info;
        }
        if (Worm != null)
        {
            Worm.Manager = this;
        }

        // 小偷是特殊顾客，离开时从SPTypeList移除；害虫是特殊事件，蠕虫被打死时从BeforeSPEvent移除
        if (BurgerThief != null || CoinThief != null)
        {
            SPTypeList.Add(Info.GuestType);
        }
        else
        {
            // Any unit without either thief component goes here, including one with none of the
            // three components.
            BeforeSPEvent.Add(Info.GuestType);
        }
        return true;
    }

    /// <summary>
    /// 货架上随机一个还能用的汉堡，没有则返回空
    /// </summary>
    public GameObject Cmd_ReturnShelveBurger()
    {
        List<GameObject> Able = new List<GameObject>();
        foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
        {
            // GetComponentInParent also checks the burger's own object, so a burger counts as
            // shelved when it or any ancestor holds a ShelvesManager.
            if (Inventory.OrderType == "汉堡" && !Inventory.UnableUse && Inventory.GetComponentInParent<ShelvesManager>() != null)
            {
                Able.Add(Inventory.gameObject);
            }
        }
        return Able.Count > 0 ? Able[Random.Range(0, Able.Count)] : null;
    }
    #endregion

    #region 排队
    /// <summary>
    /// 重新排好每条队伍：第一位是队头，后面的依次往后站，位置变了的客人走过去
    /// </summary>
    public void Cmd_TopLineConfirm()
    {
        foreach (GuestLine Line in GuestLineList)
        {
            // Unity's null check is also true for destroyed objects, so guests destroyed since the
            // last layout are dropped before the indices are assigned.
            Line.GuestList.RemoveAll((GuestAction g) => g == null);
            for (int i = 0; i < Line.GuestList.Count; i++)
            {
                GuestAction Guest = Line.GuestList[i];
                Guest.StayPoint = Line.LineCount;
                Guest.TopLineActive = i == 0;
                // Guests in any other phase still get their line and head flags updated, but they
                // are not moved.
                if (Guest.GuestPhase != 0 && Guest.GuestPhase != 1)
                {
                    continue;
                }
                // Each place is LinePoint + LineSpace × i. For example, a LinePoint of (100, 0)
                // with a LineSpace of (0, -80) puts the third guest at (100, -160).
                Vector2 Place = (Line.LinePoint != null ? Line.LinePoint.anchoredPosition : Vector2.zero) + Line.LineSpace * i;
                if (Guest.followPosition != Place)
                {
                    // Only guests whose target changed are moved and set back to phase 0, so
                    // guests already in place keep phase 1.
                    Guest.Cmd_SetMoveTarget(Place);
                    Guest.GuestPhase = 0;
                }
            }
        }
    }

    /// <summary>
    /// 客人离开队伍
    /// </summary>
    public void Cmd_RemoveGuest(GuestAction Guest)
    {
        foreach (GuestLine Line in GuestLineList)
        {
            // The guest's line is not looked up first, so the guest is removed from every line. No
            // layout happens here, so the remaining guests keep their old places until
            // Cmd_TopLineConfirm runs.
            Line.GuestList.Remove(Guest);
        }
        if (Guest != null)
        {
            GuestList.Remove(Guest.gameObject);
        }
        // This also clears out GameObjects destroyed without passing through here.
        GuestList.RemoveAll((GameObject g) => g == null);
    }

    /// <summary>
    /// 物体所在队伍（它是某条队伍的队头位置或在其下面）的队头客人
    /// </summary>
    public GuestAction Cmd_ReturnLineGuest(GameObject Target)
    {
        foreach (GuestLine Line in GuestLineList)
        {
            if (Line.LinePoint == null || Line.GuestList.Count == 0)
            {
                continue;
            }
            // The walk starts at Target itself, so the line point object also matches. When lines
            // are nested, the first line in list order wins.
            for (Transform Node = Target.transform; Node != null; Node = Node.parent)
            {
                if (Node == Line.LinePoint.transform)
                {
                    return Line.GuestList[0];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 离场点
    /// </summary>
    public Vector2 Cmd_ReturnExitPoint()
    {
        if (ExitPoint != null)
        {
            return ExitPoint.anchoredPosition;
        }
        // Without an ExitPoint, guests leave through the entry point, or through the origin when
        // neither point is set.
        return EnterPoint != null ? EnterPoint.anchoredPosition : Vector2.zero;
    }
    #endregion
}
