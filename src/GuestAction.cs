/*
 * Runs a guest through a phase number checked every frame: Update compares GuestPhase with the
 * value it last saw, so any script that writes GuestPhase gets Cmd_PhaseEnter on the next frame,
 * then does that phase's work. Serving goes from Cmd_CompareOrder or Cmd_DeliverOrder into
 * Cmd_OrderFinish, which pays through Cmd_CoinDrop_Confirm and Cmd_SetCoin, feeds the tip, combo
 * and cooker scripts, and sets CompletePhase. Entering phase 2 runs Cmd_LeaveConfirm once, which
 * leaves the manager's line and aims the walk at the exit. Cmd_Move then lerps until MoveRate
 * reaches 1, and OnDestroy removes the guest from the manager again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 顾客行动逻辑：一位顾客的一次光顾
/// One guest's visit. GuestPhase 0: walks from StartPoint to followPosition (its place in line),
/// then 1: waits. At the head of the line (TopLineActive) its patience Timer runs up to KeepTime
/// while dishes are served to it (Cmd_CompareOrder). When the last dish is served the order is
/// complete: it pays (Cmd_CoinDrop_Confirm, coins from the "Prefab/Coin" pool at its line's coin
/// point), counts a combo and leaves. If patience runs out it leaves unserved and raises "未给齐".
/// 2: walks out and is destroyed. Other phase numbers belong to the special guests' scripts, which
/// also write several fields here (GuestPhase, MoveSpeedRate, BaseKeepTime, SkillMode, ...).
/// Special phases run here: a served guest may first play CompletePhase (9 "好吃极了", 12 "要糖",
/// 14 "满足", 20 the cooker's ice creams, 21 the conch hand-over) and an impatient one
/// ImpatientPhase (5 MisPuff inflating) before leaving; an ice cream from Sandy's items is eaten
/// (3002, then 3003: patience full again) or refused (-3003, then -3004); the magic conch makes
/// the head guest wait for delivery (-3011), bounce on receiving it (-3012) and be served (-3013).
/// Each such phase moves on by itself after SpecialPhaseTime if its Spine script has not moved it.
/// </summary>
public class GuestAction : MonoBehaviour
{
    [Header("关联组件——————————————————————")]
    [Tooltip("玩家数据管理器（排队与生成）")]
    public PlayerDataManager Manager;
    [Tooltip("顾客类型信息")]
    public GuestInfo CurrectGuestInfo;
    [Tooltip("顾客的UI坐标")]
    public RectTransform GuestRect;
    [Tooltip("特殊动画机（弹跳等通用动画）")]
    public Animator SpecialAnimator;

    [Header("行动阶段——————————————————————")]
    [Tooltip("行动阶段：0入场 1排队等待 2离场，其他数值由特殊顾客使用")]
    public int GuestPhase;
    [Tooltip("是否在队头")]
    public bool TopLineActive;
    [Tooltip("所在队伍的编号")]
    public int StayPoint;
    [Tooltip("是否处于技能状态")]
    public bool SkillMode;

    [Header("移动——————————————————————")]
    [Tooltip("本次移动的起点")]
    public Vector2 StartPoint;
    [Tooltip("本次移动的终点")]
    public Vector2 followPosition;
    [Tooltip("本次移动的距离")]
    public float MoveDis;
    [Tooltip("基础移动速度（每秒）")]
    public float MoveSpeed = 400;
    [Tooltip("移动速度倍率")]
    public float MoveSpeedRate = 1;
    [Tooltip("本次移动的进度（0到1）")]
    public float MoveRate;

    [Header("耐心——————————————————————")]
    [Tooltip("已等待的时间")]
    public float Timer;
    [Tooltip("能等待的时间")]
    public float KeepTime = 20;
    [Tooltip("基础等待时间")]
    public float BaseKeepTime = 20;
    [Tooltip("订单每多一份菜增加的等待时间")]
    public float KeepTimePerOrder = 6;
    [Tooltip("耐心额外消耗倍率（0为正常）")]
    public float ExtraRate;

    [Header("订单——————————————————————")]
    [Tooltip("顾客的订单（剩余未上的菜）")]
    public Order GuestOrder;
    [Tooltip("订单的最大份数")]
    public int MaxOrderCount;
    [Tooltip("订单是否已完成")]
    public bool OrderComplete;
    [Tooltip("隐藏订单气泡")]
    public bool HideOrder;
    [Tooltip("已上的菜的类型")]
    public List<string> ServedList = new List<string>();

    [Header("付款——————————————————————")]
    [Tooltip("应付的金额")]
    public int PayValue;
    [Tooltip("由其他脚本负责付款（例如巧克力顾客）")]
    public bool CustomCoinDrop;
    [Tooltip("特殊货币预制体，按货币类型选取（类型1对应第一个）")]
    public List<GameObject> SpecialCoin_Prefab = new List<GameObject>();
    [Tooltip("是否得到了巧克力")]
    public bool GetChoco;
    [Tooltip("付款方式选择")]
    public int PaySelection;
    [Tooltip("付款方式刚刚改变")]
    public bool P_ChangeSelection;

    [Header("小费——————————————————————")]
    [Tooltip("是否会给小费")]
    public bool GiveTip;
    [Tooltip("耐心消耗超过这个比例就不给小费")]
    public float TipTimeRate = 0.5f;
    [Tooltip("付款翻倍的概率（百分比）")]
    public int DoubleTip;
    [Tooltip("额外的小费")]
    public int Base_ExtraTip;

    [Header("特殊阶段——————————————————————")]
    [Tooltip("订单完成后进入的阶段：2直接离开，其他为特殊顾客离开前的表演")]
    public int CompletePhase = 2;
    [Tooltip("耐心耗尽后进入的阶段：2直接离开，其他为特殊顾客离开前的表演")]
    public int ImpatientPhase = 2;
    [Tooltip("特殊阶段最长持续的时间，之后进入下一阶段")]
    public float SpecialPhaseTime = 1.5f;
    [Tooltip("是否拒绝冰淇淋")]
    public bool RefuseIceCream;
    [Tooltip("可选的付款方式数量，0为不选择（只付钞票）")]
    public int PaySelectionCount;
    [Tooltip("标志图标：技能状态时显示\"技能\"")]
    public GuestAction_MarkUnit Mark;

    // 上一帧的行动阶段
    private int PhaseLocalSave = int.MinValue;
    // 是否已确定等待时间
    private bool KeepTimeConfirm;
    // 是否已处理离场
    private bool LeaveConfirm;
    // 本阶段已持续的时间
    private float PhaseTimer;
    // 是否已选择付款方式
    private bool PayConfirm;

    private void Awake()
    {
        if (GuestRect == null)
        {
            GuestRect = GetComponent<RectTransform>();
        }
        if (Manager == null)
        {
            Manager = PlayerDataManager.Instance;
        }
        // 生成订单；特殊顾客的脚本可以在Start里替换它
        if ((GuestOrder == null || GuestOrder.Info.Count == 0) && OrderManager.Instance != null)
        {
            // Without a manager the order gets one dish; otherwise Cmd_HardInfoConfirm sets how
            // many.
            int OrderCount = Manager != null ? Manager.Cmd_HardInfoConfirm() : 1;
            GuestOrder = OrderManager.Instance.Cmd_CreatOrder(OrderCount);
        }
        if (GuestOrder == null)
        {
            GuestOrder = new Order();
        }
        // Recorded here, before any dish is served; if a special script swaps GuestOrder in Start,
        // this still holds the Awake count.
        MaxOrderCount = GuestOrder.Info.Count;
    }

    private void Start()
    {
        // Only a starting value: Cmd_WaitConfirm recomputes KeepTime once when the guest first
        // waits at the head of the line.
        KeepTime = BaseKeepTime;
        GiveTip = QuestEventManager.Instance != null && QuestEventManager.Instance.TipMode;
    }

    private void Update()
    {
        // PhaseLocalSave starts at int.MinValue, so the first frame runs Cmd_PhaseEnter for the
        // starting phase too (phase 0 resets MoveRate).
        if (PhaseLocalSave != GuestPhase)
        {
            PhaseLocalSave = GuestPhase;
            Cmd_PhaseEnter();
        }

        switch (GuestPhase)
        {
            case 0:
                Cmd_Move();
                if (MoveRate >= 1)
                {
                    GuestPhase = 1;
                }
                break;
            case 1:
                // Moving continues while waiting, so a new target given through Cmd_SetMoveTarget
                // is still walked to.
                Cmd_Move();
                Cmd_PaySelectionConfirm();
                Cmd_WaitConfirm();
                if (SkillMode && Mark != null)
                {
                    Mark.Cmd_ActiveCurrectMark("技能");
                }
                break;
            case 2:
                Cmd_Move();
                if (MoveRate >= 1)
                {
                    // Destroying here triggers OnDestroy, which removes the guest from the manager
                    // even if Cmd_LeaveConfirm already did.
                    Destroy(this.gameObject);
                }
                break;
            default:
                Cmd_SpecialPhase();
                break;
        }
    }

    private void OnDestroy()
    {
        if (Manager != null)
        {
            Manager.Cmd_RemoveGuest(this);
            if (CurrectGuestInfo != null && CurrectGuestInfo.Special)
            {
                // Frees this special guest type in the manager's list once the guest is gone.
                Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
            }
        }
    }

    #region 阶段与移动
    /// <summary>
    /// 进入新阶段
    /// </summary>
    public void Cmd_PhaseEnter()
    {
        // Reset on every phase change, so SpecialPhaseTime is measured from the start of each
        // phase.
        PhaseTimer = 0;
        switch (GuestPhase)
        {
            case 0:
                MoveRate = 0;
                break;
            case 2:
                // Cmd_LeaveConfirm is guarded by LeaveConfirm, so returning to phase 2 later does
                // not leave the line twice.
                Cmd_LeaveConfirm();
                break;
        }
    }

    /// <summary>
    /// 从StartPoint向followPosition移动
    /// </summary>
    public void Cmd_Move()
    {
        if (MoveRate >= 1 || GuestRect == null)
        {
            return;
        }
        // Covers moves set through the fields directly (as in phase 0); the 0.1 floor keeps the
        // division below from using zero.
        if (MoveDis <= 0)
        {
            MoveDis = Mathf.Max(Vector2.Distance(StartPoint, followPosition), 0.1f);
        }
        // Example: MoveSpeed 400, rate 1, distance 800 adds 0.5 per second, so the walk takes two
        // seconds. A negative rate is clamped to 0 and halts the walk; MoveRate may pass 1, but
        // Vector2.Lerp clamps it.
        MoveRate += Time.deltaTime * MoveSpeed * Mathf.Max(MoveSpeedRate, 0) / MoveDis;
        GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, followPosition, MoveRate);
    }

    /// <summary>
    /// 设定一次新的移动
    /// </summary>
    public void Cmd_SetMoveTarget(Vector2 Target)
    {
        // Starts from where the guest stands now, so a new target mid-walk continues without a
        // jump.
        StartPoint = GuestRect != null ? GuestRect.anchoredPosition : Target;
        followPosition = Target;
        MoveDis = Mathf.Max(Vector2.Distance(StartPoint, followPosition), 0.1f);
        MoveRate = 0;
    }

    /// <summary>
    /// 排队等待：队头的顾客消耗耐心，耐心耗尽就离开
    /// </summary>
    public void Cmd_WaitConfirm()
    {
        if (!TopLineActive || OrderComplete)
        {
            return;
        }
        if (!KeepTimeConfirm)
        {
            KeepTimeConfirm = true;
            // Fixed from the dish count at that moment: BaseKeepTime 20, KeepTimePerOrder 6 and 3
            // dishes give 20 + 6 × 2 = 32 seconds.
            KeepTime = BaseKeepTime + KeepTimePerOrder * Mathf.Max(0, GuestOrder.Info.Count - 1);
        }
        if (GuestOrder.Info.Count == 0)
        {
            // 订单被别人清空了，也算完成
            Cmd_OrderFinish();
            return;
        }

        // ExtraRate 0 is normal speed, 0.5 drains patience 1.5 times as fast, and -1 or less stops
        // the drain.
        Timer += Time.deltaTime * Mathf.Max(0, 1 + ExtraRate);
        // With KeepTime 32 and TipTimeRate 0.5 the tip is lost after 16 seconds of waiting and
        // does not come back.
        if (GiveTip && Timer / KeepTime > TipTimeRate)
        {
            GiveTip = false;
        }
        if (Timer >= KeepTime)
        {
            Timer = KeepTime;
            // With the default ImpatientPhase 2 this leads to Cmd_LeaveConfirm while OrderComplete
            // is false, which raises "未给齐".
            GuestPhase = ImpatientPhase;
        }
    }

    /// <summary>
    /// 特殊阶段：吃完冰淇淋或拒绝后继续等待，收到海螺送来的菜后完成订单；
    /// 其余特殊阶段在SpecialPhaseTime后进入下一阶段（动画脚本通常在动画结束时更早推进）
    /// </summary>
    public void Cmd_SpecialPhase()
    {
        PhaseTimer += Time.deltaTime;
        switch (GuestPhase)
        {
            // These three act on their first frame instead of waiting for SpecialPhaseTime;
            // KeepTime is not changed, only Timer.
            case 3003:
                // 吃完冰淇淋：耐心回满
                Timer = 0;
                GuestPhase = 1;
                return;
            case -3004:
                GuestPhase = 1;
                return;
            case -3013:
                Cmd_DeliverOrder();
                return;
        }
        if (PhaseTimer < SpecialPhaseTime)
        {
            return;
        }
        // Timeout steps; phases not listed here stay as they are until another script changes
        // them.
        switch (GuestPhase)
        {
            case 3002: GuestPhase = 3003; break;
            case -3003: GuestPhase = -3004; break;
            case -3011: GuestPhase = -3012; break;
            case -3012: GuestPhase = -3013; break;
            case 5:
            case 9:
            case 12:
            case 14:
            case 20:
            case 21:
                GuestPhase = 2;
                break;
        }
    }

    /// <summary>
    /// 付款方式：队头等待时选一次（例如派大星翻找身上的东西），选中后通知动画
    /// </summary>
    public void Cmd_PaySelectionConfirm()
    {
        if (PaySelectionCount <= 0 || PayConfirm || !TopLineActive)
        {
            return;
        }
        // Chosen once per guest; P_ChangeSelection is set here and not cleared here.
        PayConfirm = true;
        // Integer Random.Range excludes the upper bound: a count of 4 gives 0 to 3.
        PaySelection = Random.Range(0, PaySelectionCount);
        P_ChangeSelection = true;
    }

    /// <summary>
    /// 收到一个冰淇淋：队头等待的客人吃掉它，不爱吃的拒绝；收下了返回真
    /// </summary>
    public bool Cmd_GetIceCream()
    {
        if (GuestPhase != 1 || !TopLineActive || OrderComplete)
        {
            return false;
        }
        // Returns true for a refusal too, since the ice cream was still taken.
        GuestPhase = RefuseIceCream ? -3003 : 3002;
        return true;
    }

    /// <summary>
    /// 神奇海螺：队头等待的客人等待送货，送到后订单完成；开始等待返回真
    /// </summary>
    public bool Cmd_WaitDelivery()
    {
        if (GuestPhase != 1 || !TopLineActive || OrderComplete)
        {
            return false;
        }
        GuestPhase = -3011;
        return true;
    }

    /// <summary>
    /// 送到的菜：订单里剩下的菜都算上齐
    /// </summary>
    public void Cmd_DeliverOrder()
    {
        foreach (OrderInfo Dish in GuestOrder.Info)
        {
            // Every remaining dish is paid for as if served, then the order finishes.
            PayValue += Dish.Value;
            ServedList.Add(Dish.OrderType);
        }
        GuestOrder.Info.Clear();
        Cmd_OrderFinish();
    }

    /// <summary>
    /// 离开队伍：没上齐菜时触发"未给齐"，然后走向出口
    /// </summary>
    public void Cmd_LeaveConfirm()
    {
        if (LeaveConfirm)
        {
            return;
        }
        LeaveConfirm = true;
        // The guest is taken off the head of the line and out of the manager's list before
        // Cmd_TopLineConfirm runs.
        TopLineActive = false;
        if (Manager != null)
        {
            Manager.Cmd_RemoveGuest(this);
            Manager.Cmd_TopLineConfirm();
        }
        if (!OrderComplete && EventCenter.Instance != null)
        {
            EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐").Active = true;
        }
        // Without a manager the exit is the current move's StartPoint.
        Vector2 Exit = Manager != null ? Manager.Cmd_ReturnExitPoint() : StartPoint;
        Cmd_SetMoveTarget(Exit);
    }
    #endregion

    #region 上菜与付款
    /// <summary>
    /// 上菜：这份成品如果是订单里的一份菜，就收下并返回真
    /// </summary>
    public bool Cmd_CompareOrder(GameObject Item)
    {
        // Only a waiting guest at the head of the line takes dishes; any special phase refuses
        // them.
        if (GuestPhase != 1 || !TopLineActive || OrderComplete || Item == null)
        {
            return false;
        }
        EventUnit_Inventory Dish = Item.GetComponent<EventUnit_Inventory>();
        if (Dish == null || Dish.UnableUse)
        {
            return false;
        }
        // The first order entry that matches is served, so duplicate dishes are consumed one at a
        // time.
        int Index = GuestOrder.Info.FindIndex((OrderInfo Info) => Info.Cmd_MatchItem(Dish));
        if (Index < 0)
        {
            return false;
        }

        OrderInfo Served = GuestOrder.Info[Index];
        PayValue += Served.Value;
        ServedList.Add(Served.OrderType);
        GuestOrder.Info.RemoveAt(Index);
        // Unity's Destroy takes effect later in the frame, so UnableUse stops the same dish from
        // being served again meanwhile.
        Dish.UnableUse = true;
        Destroy(Item);

        GuestAction_UI_Order OrderUI = GetComponentInChildren<GuestAction_UI_Order>();
        if (OrderUI != null)
        {
            OrderUI.Cmd_ShowOrderInfo();
        }
        if (GuestOrder.Info.Count == 0)
        {
            Cmd_OrderFinish();
        }
        return true;
    }

    /// <summary>
    /// 订单完成：付款、小费、连击，然后离开
    /// </summary>
    public void Cmd_OrderFinish()
    {
        // Reached from both serving paths and from Cmd_WaitConfirm; the flag makes payment and
        // combo happen once.
        if (OrderComplete)
        {
            return;
        }
        OrderComplete = true;

        // 高峰期服务的客人计入小费成堆
        if (LvUp_TopTimeChip.Instance != null && Manager != null && Manager.TopTimeActive)
        {
            LvUp_TopTimeChip.Instance.NowGuestCount++;
        }

        if (!CustomCoinDrop)
        {
            // PaySelection doubles as the coin type: 0 pays notes, 1 or more pick a special coin.
            Cmd_CoinDrop_Confirm(PaySelection, -1);
        }
        // 派大星的第4种付款方式是钻石
        if (PaySelectionCount > 3 && PaySelection == 3)
        {
            ExtraAction_PatrickStar.DiamondCount++;
        }
        // 厨师按上齐的菜数发冰淇淋
        GuestAction_Cooker Cooker = GetComponent<GuestAction_Cooker>();
        if (Cooker != null && Cooker.enabled)
        {
            Cooker.Cmd_GetIceCtream(ServedList.Count);
        }
        GuestAction_Cooker_WS Cooker_WS = GetComponent<GuestAction_Cooker_WS>();
        if (Cooker_WS != null && Cooker_WS.enabled)
        {
            Cooker_WS.Cmd_GetIceCtream(ServedList.Count);
        }

        // 小费模式：耐心还充足时给小费
        if (GiveTip && QuestEventManager.Instance != null && QuestEventManager.Instance.TipMode && QuestData_GameFinishInfo_Tip.Instance != null)
        {
            // The tip is summed over every served dish type and dropped at this guest's own coin
            // point.
            int TipValue = 0;
            foreach (string Type in ServedList)
            {
                TipValue += QuestData_GameFinishInfo_Tip.Instance.Cmd_TipValueConfirm(Type);
            }
            QuestData_GameFinishInfo_Tip.Instance.Cmd_DropTip(Cmd_ReturnCoinPoint(-1), TipValue);
        }

        if (ComboManager.Instance != null)
        {
            ComboManager.Instance.Cmd_CombeActive();
            if (ComboManager.Instance.Active && ComboManager.Instance.LikeUnit_Prefab != null && AnimationRangeInfo.Animation_Grid != null)
            {
                ComboManager.Instance.Cmd_LikeFly(this.gameObject);
            }
        }

        // With CompletePhase 2 the guest leaves on the next frame; other values play a special
        // phase first.
        GuestPhase = CompletePhase;
    }

    /// <summary>
    /// 掉落货币。CoinType为0时掉落普通钞票，为1及以上时若有对应的特殊货币预制体就掉一枚特殊货币；
    /// PointIndex为-1时在本队伍的掉落点，否则在对应编号的掉落点
    /// </summary>
    public void Cmd_CoinDrop_Confirm(int CoinType, int PointIndex)
    {
        int Value = PayValue + Base_ExtraTip;
        // Random.Range(0, 100) yields 0 to 99, so DoubleTip 25 doubles the payment on 25 of 100
        // values.
        if (DoubleTip > 0 && Random.Range(0, 100) < DoubleTip)
        {
            Value *= 2;
        }
        // Nothing drops for zero or negative value.
        if (Value <= 0)
        {
            return;
        }
        int Point = Cmd_ReturnCoinPoint(PointIndex);

        GameObject Special = null;
        // Type 1 picks element 0; types past the list, or null prefabs, fall back to notes.
        if (CoinType >= 1 && CoinType <= SpecialCoin_Prefab.Count)
        {
            Special = SpecialCoin_Prefab[CoinType - 1];
        }
        if (Special != null && CoinRangeInfo.Coin_Grid != null)
        {
            GameObject Coin = Instantiate(Special, CoinRangeInfo.Coin_Grid.transform);
            Cmd_SetCoin(Coin, Point, Value);
            // A special coin carries the whole value, including any doubling, as one coin.
            Coin.GetComponent<GuestAction_UI_Coin>().SpecialCoin = true;
            return;
        }

        // 拆成10、5、2、1面值的钞票
        int Left = Value;
        while (Left > 0)
        {
            // Greedy split: 18 becomes 10, 5, 2, 1 and 23 becomes 10, 10, 2, 1.
            int Note = Left >= 10 ? 10 : Left >= 5 ? 5 : Left >= 2 ? 2 : 1;
            Left -= Note;
            Cmd_LootDrop(Note, Point);
        }
    }

    /// <summary>
    /// 从缓存池取一张钞票放到掉落点
    /// </summary>
    public void Cmd_LootDrop(int CoinValue, int Point)
    {
        // The coin is set up inside the pool's callback, so its position and value are written
        // only when the pool hands it over.
        BufferPoolManager.GetInstance().GetObj("Prefab/Coin", (GameObject Coin) =>
        {
            if (CoinRangeInfo.Coin_Grid != null)
            {
                Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
            }
            // Scale is set back to 1 on each reuse after reparenting.
            Coin.transform.localScale = new Vector3(1, 1, 1);
            Cmd_SetCoin(Coin, Point, CoinValue);
        });
    }

    private void Cmd_SetCoin(GameObject Coin, int Point, int CoinValue)
    {
        RectTransform CoinRect = Coin.GetComponent<RectTransform>();
        // The point is checked again because without a manager Cmd_ReturnCoinPoint does not clamp
        // it; invalid points drop at the guest's own position.
        if (Manager != null && Point >= 0 && Point < Manager.CoinPoint.Count && Manager.CoinPoint[Point] != null)
        {
            Vector2 PosNow = Manager.CoinPoint[Point].GetComponent<RectTransform>().anchoredPosition;
            // Scatters each coin within ±CoinRandomValue around the point, so several notes do not
            // stack exactly.
            PosNow.x = Random.Range(PosNow.x - Manager.CoinRandomValue.x, PosNow.x + Manager.CoinRandomValue.x);
            PosNow.y = Random.Range(PosNow.y - Manager.CoinRandomValue.y, PosNow.y + Manager.CoinRandomValue.y);
            CoinRect.anchoredPosition = PosNow;
        }
        else
        {
            Coin.transform.position = transform.position;
        }
        GuestAction_UI_Coin CoinUnit = Coin.GetComponent<GuestAction_UI_Coin>();
        CoinUnit.Refresh = true;
        // Every coin, special or note, gets Type 1.
        CoinUnit.Type = 1;
        CoinUnit.CoinValue = CoinValue;
    }

    /// <summary>
    /// 掉落点编号：-1为本队伍的编号
    /// </summary>
    public int Cmd_ReturnCoinPoint(int PointIndex)
    {
        // -1 uses the guest's line; StayPoint 5 with 3 points clamps to point 2.
        int Point = PointIndex >= 0 ? PointIndex : StayPoint;
        if (Manager != null && Manager.CoinPoint.Count > 0)
        {
            Point = Mathf.Clamp(Point, 0, Manager.CoinPoint.Count - 1);
        }
        return Point;
    }
    #endregion
}
