/*
 * Builds a guest's order as a grid of icons and switches the order animation when the current ice
 * cream meets that order. Cmd_ShowOrderInfo creates one icon per favor entry, one per unit of each
 * ingredient, one container icon and one per pancake-plate entry, then sizes the background frame
 * by the icon count. Update shows the panel only while the guest's top line is active and the
 * phase is 1. The event handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class IceGuestAction_UI_Order : MonoBehaviour
{
    [Tooltip("顾客信息")]
    public IceGuestAction guestAction;
    [Tooltip("图标集合元件，负责元件的显隐")]
    public GameObject OrderUnit;
    [Tooltip("冰淇淋图标预制体")]
    public GameObject Icon_Prefab_Big;
    [Tooltip("图标存储网格")]
    public GameObject Icon_Grid_Big;
    [Tooltip("冰淇淋图标预制体")]
    public GameObject Icon_Prefab_Small;
    [Tooltip("图标存储网格")]
    public GameObject Icon_Grid_Small;
    [Tooltip("订单动画表现")]
    public Animator OrderAni;
    public bool UnComplete;
    private float CloseDelay = 0;
    /// <summary>
    /// Frame countdown: while positive, each Update lowers it by one, and on reaching zero the
    /// frame is resized from the big grid's child count. A value of 2 resizes on the second Update.
    /// </summary>
    public int RefreshCount;
    public RectTransform Selection_BG;
    // Start is called before the first frame update
    void Start()
    {
        if(guestAction == null)
        {
            // Must run before Cmd_ShowOrderInfo, which reads the guest's orders.
            guestAction = GetComponentInParent<IceGuestAction>();
        }

        OrderUnit.SetActive(false);
        Cmd_ShowOrderInfo();

        CloseDelay = 0.5f;
        // The handler stays registered on the singleton until OnDestroy removes it.
        EventUnit_IcecreamInventory_SandLogic.Instance.NowIceInfoEvent += Cmd_IceStatusConfirm;

    }

    // Update is called once per frame
    void Update()
    {
        if (guestAction.TopLineActive == true && guestAction.GuestPhase == 1)
        {
            OrderUnit.SetActive(true);
        }
        else
        {
            OrderUnit.SetActive(false);
        }

        if(RefreshCount >0)
        {
            RefreshCount--;
            if(RefreshCount <=0 )
            {
                SetUISize(Icon_Grid_Big.transform.childCount);
            }
        }
    }

    public void Cmd_ShowOrderInfo()
    {
        //销毁存在的物体
        for (int i = Icon_Grid_Big.transform.childCount -1;i>=0;i--)
        {
            // Destroy is deferred to the end of the frame, so childCount still counts these icons
            // for now. That is why SetUISize is given the local Count instead.
            Destroy(Icon_Grid_Big.transform.GetChild(i).gameObject);
        }

        Order MyOrder = guestAction.GuestOrder;

        OrderInfo SorderInfo = null;
        // Takes the first cone or box entry. If there is none, it stays null and every ice-cream
        // icon gets null.
        foreach(OrderInfo Info in guestAction.GuestOrder.Info)
        {
            if(Info.OrderType == "甜筒" || Info.OrderType == "冰淇淋盒")
            {
                SorderInfo = Info;
                break;
            }
        }

        int Count = 0;
        //创建收藏品的物体
        foreach(int IceFvaorItem in guestAction.GuestIceOrder.FavorCount)
        {
            var ThisIcon = Instantiate(Icon_Prefab_Big, Icon_Grid_Big.transform).GetComponent<IceGuestAction_UI_OrderIcon>();
            ThisIcon.CurrectOrderData = MyOrder;
            ThisIcon.CurrectOrder = SorderInfo;
            ThisIcon.IconType = 0;
            // Stores the entry minus one, so an entry of 3 gives IceFavor 2.
            ThisIcon.IceFavor = IceFvaorItem -1;
            ThisIcon.Count = 1;
            Count++;
            ThisIcon.Cmd_RefreshIconStatus();
        }

        //创建配料的物体
        foreach (Data_Trans IceIngredientItem in guestAction.GuestIceOrder.IngredientsInfo)
        {
            // An ingredient with Count 3 yields three icons of Count 1 each. A zero or negative
            // count yields none.
            if (IceIngredientItem.Count > 0)
            {
                for (int i = 0; i < IceIngredientItem.Count; i++)
                {
                    var ThisIcon = Instantiate(Icon_Prefab_Big, Icon_Grid_Big.transform).GetComponent<IceGuestAction_UI_OrderIcon>();
                    ThisIcon.CurrectOrderData = MyOrder;
                    ThisIcon.CurrectOrder = SorderInfo;
                    ThisIcon.IconType = 2;
                    // Ingredient icons carry the package type in IceFavor.
                    ThisIcon.IceFavor = guestAction.GuestIceOrder.PackageType;
                    ThisIcon.IngredientID = IceIngredientItem.ID;
                    ThisIcon.Count = 1;
                    Count++;
                    ThisIcon.Cmd_RefreshIconStatus();
                }
            }
        }

        //创建容器的物体
        var PackIcon = Instantiate(Icon_Prefab_Big, Icon_Grid_Big.transform).GetComponent<IceGuestAction_UI_OrderIcon>();
        PackIcon.CurrectOrderData = MyOrder;
        PackIcon.CurrectOrder = SorderInfo;
        PackIcon.IconType = 1;
        PackIcon.PackType = guestAction.GuestIceOrder.PackageType;
        PackIcon.Count = 1;
        Count++;
        PackIcon.Cmd_RefreshIconStatus();

        //创建即食物品的物体
        foreach (OrderInfo Instantitem in guestAction.GuestOrder.Info)
        {
            if(Instantitem.OrderType == "松饼盘")
            {
                // Uses only the first list entry's count, so the list must be non-empty.
                int SCount = Instantitem.OrderList[0].Count;

                var PancakeIcon = Instantiate(Icon_Prefab_Big, Icon_Grid_Big.transform).GetComponent<IceGuestAction_UI_OrderIcon>();
                PancakeIcon.CurrectOrderData = MyOrder;
                PancakeIcon.CurrectOrder = Instantitem;
                PancakeIcon.IconType = 3;
                PancakeIcon.Count = SCount;
                Count++;
                PancakeIcon.Cmd_RefreshIconStatus();
            }
        }

        //设定图标大小长度等

        SetUISize(Count);
    }

    public void SetUISize(int Count)
    {
        // With 2 favors, 3 ingredient units and the container, Count is 6, which gives the wide
        // 160 frame at x 0. With 5 or fewer icons the frame is 80 wide at x -35.
        if(Count <=5)
        {
            Selection_BG.anchoredPosition = new Vector2(-35, -30);
            Selection_BG.sizeDelta = new Vector2(80, 325);
        }else
        {
            Selection_BG.anchoredPosition = new Vector2(0, -30);
            Selection_BG.sizeDelta = new Vector2(160, 325);
        }
    }

    public void Cmd_IceStatusConfirm(OrderInfo NowIceOrder)
    {
        //需求结果
        bool NeedCheck = false;

        //检查冰淇淋，检查数量够不够，如果都够，满足条件，如果不够，不满足要求
        foreach (OrderInfo Minfo in guestAction.GuestOrder.Info)
        {
            // Only the first entry with a matching type is checked. If none matches, NeedCheck
            // stays false.
            if(Minfo.OrderType == NowIceOrder.OrderType)
            {
                bool AllEnough = true;
                foreach (Data_Trans ItemType in Minfo.OrderList)
                {
                    Data_Trans Itemnow = NowIceOrder.OrderList.Find((Data_Trans g) => {
                        return g.ID == ItemType.ID;
                    });

                    // Each required ID must appear with at least the required count, and extra
                    // items are ignored. Needing ID 4 ×2 while holding ×1 fails.
                    if (Itemnow == null || Itemnow.Count < ItemType.Count)
                    {
                        AllEnough = false;
                        break;
                    }
                }
                NeedCheck = AllEnough;
                break;
            }
        }


        if(NeedCheck == true)
        {
            OrderAni.Play("订单_满足需求");
        }else
        {
            OrderAni.Play("订单_正常");
        }

    }

    private void OnDestroy()
    {
        // Guards against the singleton already being gone during teardown.
        if(EventUnit_IcecreamInventory_SandLogic.Instance !=null)
        {
            EventUnit_IcecreamInventory_SandLogic.Instance.NowIceInfoEvent -= Cmd_IceStatusConfirm;
        }
    }
}
