using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 冰淇淋顾客的行动逻辑：一位顾客的一次光顾
/// One ice guest's visit. On arrival it takes its order from IceOrderCombiner: a cone or box with
/// scoops (as "ScoopID[flavour]") and toppings, priced Icecream_BaseValue a scoop plus the flavour's
/// extra, and sometimes a pancake plate. GuestPhase 0: walks to its place in line, 1: waits; at the
/// head of the line (TopLineActive) its patience Timer runs up to KeepTime, and a dessert dragged
/// onto it is taken when it is exactly a dish of the order (Cmd_CompareOrder). Served in full, it
/// pays (a coin, TipValue more while TipStatus is 0; a medal at IcePlayerDataManager's rate) and
/// leaves; out of patience it leaves unserved and raises "未给齐". 2: walks out and is destroyed.
/// Special guests: ChoosePay (Patrick Star) picks what he pays with at the head of the line
/// (PaySelection 0 coin, 1 medal, 2 coin and medal, 3 nothing); CleanSkill (Mrs Puff) swells once
/// half her patience is gone (SkillMode, phase 5) while IceGuestAction_MrsPuff sends the
/// neighbouring lines away (CleanOtherGuest), then waits again; HandOver (Sandy) hands her payment
/// over in phase 7 for HandOverTime before leaving.
/// </summary>
public class IceGuestAction : MonoBehaviour
{
    [Header("关联组件——————————————————————")]
    [Tooltip("冰淇淋关卡的玩家数据管理器")]
    public IcePlayerDataManager Manager;
    [Tooltip("顾客类型信息")]
    public GuestInfo CurrectGuestInfo;
    [Tooltip("顾客的UI坐标")]
    public RectTransform GuestRect;
    [Tooltip("特殊动画机（弹跳等通用动画）")]
    public Animator SpecialAnimator;

    [Header("行动阶段——————————————————————")]
    [Tooltip("行动阶段：0入场 1排队等待 2离场 5泡芙膨胀 7送东西")]
    public int GuestPhase;
    [Tooltip("是否在队头")]
    public bool TopLineActive;
    [Tooltip("所在队伍的编号")]
    public int StayPoint;
    [Tooltip("是否处于技能状态（等待过半）")]
    public bool SkillMode;

    [Header("移动——————————————————————")]
    [Tooltip("本次移动的起点")]
    public Vector2 StartPoint;
    [Tooltip("本次移动的终点")]
    public Vector2 followPosition;
    [Tooltip("基础移动速度（每秒）")]
    public float MoveSpeed = 400;
    [Tooltip("移动速度倍率")]
    public float MoveSpeedRate = 1;
    [Tooltip("本次移动的进度（0到1）")]
    public float MoveRate = 1;

    [Header("耐心——————————————————————")]
    [Tooltip("已等待的时间")]
    public float Timer;
    [Tooltip("能等待的时间")]
    public float KeepTime = 40;
    [Tooltip("小费状态：0还能拿到小费，1已错过")]
    public int TipStatus;
    [Tooltip("耐心消耗超过这个比例就没有小费")]
    public float TipTimeRate = 0.5f;

    [Header("订单——————————————————————")]
    [Tooltip("顾客的订单（剩余未上的菜）")]
    public Order GuestOrder;
    [Tooltip("顾客的冰淇淋订单")]
    public IcecreamOrder GuestIceOrder;
    [Tooltip("冰淇淋球的物品ID")]
    public string ScoopID = "冰淇淋球";
    [Tooltip("订单是否已完成")]
    public bool OrderComplete;

    [Header("付款——————————————————————")]
    [Tooltip("应付的金额")]
    public int PayValue;
    [Tooltip("小费")]
    public int TipValue = 2;
    [Tooltip("金币预制体")]
    public GameObject Coin_Prefab;
    [Tooltip("勋章预制体")]
    public GameObject Medal_Prefab;
    [Tooltip("付款方式：0金币 1勋章 2金币和勋章 3什么都不付")]
    public int PaySelection;
    [Tooltip("付款方式刚刚改变")]
    public bool P_ChangeSelection;
    [Tooltip("到队头时翻找付款方式（派大星）")]
    public bool ChoosePay;

    [Header("特殊行为——————————————————————")]
    [Tooltip("等待过半时赶走旁边队伍的客人（泡芙）")]
    public bool CleanSkill;
    [Tooltip("正在赶走旁边的客人")]
    public bool CleanOtherGuest;
    [Tooltip("上菜后先送东西再离开（珊迪）")]
    public bool HandOver;
    [Tooltip("送东西用时")]
    public float HandOverTime = 1;
    [Tooltip("送东西计时器")]
    public float HandOverTimer;

    // 上一帧的行动阶段
    private int PhaseLocalSave = int.MinValue;
    // 是否已离开队伍
    private bool LeaveConfirm;

    private void Awake()
    {
        if (GuestRect == null)
        {
            GuestRect = GetComponent<RectTransform>();
        }
        Cmd_TakeOrder();
    }

    private void Update()
    {
        if (PhaseLocalSave != GuestPhase)
        {
            PhaseLocalSave = GuestPhase;
            if (GuestPhase == 2)
            {
                Cmd_LeaveConfirm();
            }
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
                Cmd_Move();
                Cmd_WaitConfirm();
                break;
            case 2:
                Cmd_Move();
                if (MoveRate >= 1)
                {
                    Destroy(this.gameObject);
                }
                break;
            case 5:
                // 泡芙赶完人，回去继续等
                if (!CleanOtherGuest)
                {
                    GuestPhase = 1;
                }
                break;
            case 7:
                HandOverTimer += Time.deltaTime;
                if (HandOverTimer >= HandOverTime)
                {
                    Cmd_PayConfirm();
                    GuestPhase = 2;
                }
                break;
        }
    }

    private void OnDestroy()
    {
        if (!LeaveConfirm && Manager != null)
        {
            Manager.Cmd_RemoveGuest(this);
        }
    }

    /// <summary>
    /// 点单：一份冰淇淋（甜筒或冰淇淋盒），可能再加一份松饼
    /// </summary>
    public void Cmd_TakeOrder()
    {
        IceOrderCombiner Combiner = IceOrderCombiner.Instance;
        GuestIceOrder = Combiner.Cmd_CreatOrder();
        OrderInfo Icecream = new OrderInfo { OrderType = EventUnit_IcecreamInventory_SandLogic.Cmd_ReturnOrderType(GuestIceOrder.PackageType) };
        foreach (int Favor in GuestIceOrder.FavorCount)
        {
            string ID = EventUnit_IcecreamInventory.Cmd_ReturnSourceID(ScoopID, Favor + 1);
            Data_Trans Scoop = Icecream.OrderList.Find((Data_Trans Item) => Item.ID == ID);
            if (Scoop == null)
            {
                Scoop = new Data_Trans { ID = ID };
                Icecream.OrderList.Add(Scoop);
            }
            Scoop.Count++;
            Icecream.Value += Combiner.Icecream_BaseValue + (Favor <= Combiner.IcecreamExtraValue.Count ? Combiner.IcecreamExtraValue[Favor - 1] : 0);
        }
        foreach (Data_Trans Ingredient in GuestIceOrder.IngredientsInfo)
        {
            Icecream.OrderList.Add(Data_Trans.Cmd_Copy(Ingredient));
        }

        GuestOrder = new Order();
        GuestOrder.Info.Add(Icecream);
        OrderInfo Pancake = Combiner.Cmd_CreatPancakeOrder();
        if (Pancake != null)
        {
            GuestOrder.Info.Add(Pancake);
        }
    }

    #region 阶段与移动
    /// <summary>
    /// 从StartPoint向followPosition移动
    /// </summary>
    public void Cmd_Move()
    {
        if (MoveRate >= 1)
        {
            return;
        }
        float MoveDis = Mathf.Max(Vector2.Distance(StartPoint, followPosition), 0.1f);
        MoveRate += Time.deltaTime * MoveSpeed * MoveSpeedRate / MoveDis;
        GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, followPosition, MoveRate);
    }

    /// <summary>
    /// 设定一次新的移动
    /// </summary>
    public void Cmd_SetMoveTarget(Vector2 Target)
    {
        StartPoint = GuestRect.anchoredPosition;
        followPosition = Target;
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
        if (ChoosePay)
        {
            ChoosePay = false;
            PaySelection = Random.Range(0, 4);
            P_ChangeSelection = true;
        }
        if (CleanSkill && SkillMode)
        {
            CleanSkill = false;
            CleanOtherGuest = true;
            GuestPhase = 5;
            return;
        }

        Timer += Time.deltaTime;
        if (Timer / KeepTime > TipTimeRate)
        {
            TipStatus = 1;
        }
        if (Timer >= KeepTime)
        {
            Timer = KeepTime;
            GuestPhase = 2;
        }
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
        TopLineActive = false;
        Manager.Cmd_RemoveGuest(this);
        Manager.Cmd_TopLineConfirm();
        if (!OrderComplete)
        {
            EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐").Active = true;
        }
        Cmd_SetMoveTarget(Manager.ExitPoint.anchoredPosition);
    }
    #endregion

    #region 上菜与付款
    /// <summary>
    /// 上菜：这份冰淇淋如果正好是订单里的一份，就收下并返回真
    /// </summary>
    public bool Cmd_CompareOrder(GameObject Icecream)
    {
        if (GuestPhase != 1 || !TopLineActive || OrderComplete || Icecream == null)
        {
            return false;
        }
        EventUnit_Inventory Dish = Icecream.GetComponent<EventUnit_Inventory>();
        int Index = Dish == null ? -1 : GuestOrder.Info.FindIndex((OrderInfo Info) => Info.Cmd_MatchItem(Dish));
        if (Index < 0)
        {
            return false;
        }

        PayValue += GuestOrder.Info[Index].Value;
        GuestOrder.Info.RemoveAt(Index);
        if (GuestOrder.Info.Count == 0)
        {
            OrderComplete = true;
            if (HandOver)
            {
                GuestPhase = 7;
            }
            else
            {
                Cmd_PayConfirm();
                GuestPhase = 2;
            }
        }
        return true;
    }

    /// <summary>
    /// 付款：按付款方式掉落金币和勋章
    /// </summary>
    public void Cmd_PayConfirm()
    {
        if (PaySelection == 0 || PaySelection == 2)
        {
            Cmd_DropCoin(Coin_Prefab, PayValue + (TipStatus == 0 ? TipValue : 0), 0);
        }
        if (PaySelection == 1 || PaySelection == 2 || Random.Range(0f, 100f) < Manager.MedalRate_Package)
        {
            Cmd_DropCoin(Medal_Prefab, 1, 1);
        }
    }

    /// <summary>
    /// 在本队伍的掉落点放一枚货币，第Slot枚往右错开
    /// </summary>
    private void Cmd_DropCoin(GameObject Prefab, int Value, int Slot)
    {
        GameObject Coin = Instantiate(Prefab, CoinRangeInfo.Coin_Grid.transform);
        Vector2 Point = Manager.CoinPoint[Mathf.Clamp(StayPoint, 0, Manager.CoinPoint.Count - 1)].GetComponent<RectTransform>().anchoredPosition;
        Coin.GetComponent<RectTransform>().anchoredPosition = Point + new Vector2(60 * Slot, 0);
        Coin.GetComponent<IceGuestAction_UI_Coin>().CoinValue = Value;
    }
    #endregion
}
