/*
 * Lets the player drag a topping stock button onto an ice cream to set its flavour. Update keeps
 * Able in step with the stock item's Count and switches the button's type. OnDrag records the
 * hovered ice-cream source and its Pull component each frame. OnEndDrag gives that Pull FavorID if
 * it has no flavour yet, spends one unit of stock and raises EventCenter's ChangeEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventUnit_Icecream_GetFavor : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("拖动模块相关——————————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out ButtonLogic;

    [Tooltip("按钮的初始坐标")]
    [HideInInspector]
    public Vector2 HoldingPos;

    [Tooltip("这个拖动元件对应的素材ID")]
    public string SourceID;

    [Tooltip("这个拖动元件对应的素材")]
    [SerializeField]
    private Data_Trans CurrectSource;

    [Tooltip("这个按钮能否被拖动")]
    private bool Able;



    [Tooltip("这个按钮是否在被拖动")]
    private bool Using;



    [Header("冰淇淋出库相关——————————————")]

    [Tooltip("这个小料台的口味ID")]
    public int FavorID;

    [Tooltip("拖动到哪个冰淇淋仓库上")]
    public EventUnit_Icecream_GetSource IceInfo;


    public EventUnit_Icecream_Pull IcecreamFaverInfo;

    [Tooltip("触发的动画状态机")]
    public Animator CurrectAnimator;





    [Header("小料台相关——————————————————————")]
    [Tooltip("对应的网格元件")]
    public UI_IconRangeShow_WebGrid WebGrid;



    private void Start()
    {
        HoldingPos = GetComponent<RectTransform>().anchoredPosition;
        CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);}

    private void Update()
    {
        // Looks the item up again by SourceID when the cached instance is no longer in ItemList; a
        // null result skips the block below, so Able keeps its last value.
        if (!CurrectInventory.ItemList.Contains(CurrectSource)) CurrectSource = CurrectInventory.Cmd_SearchCurrectItem(SourceID);

        //刷新按钮激活状态
        if (CurrectSource != null && !Using)
        {
            // Able changes only while not dragging, so a stock change mid-drag cannot cancel the
            // drag; it is true exactly when Count is above zero.
            var TempAble = false;
            if (CurrectSource.Count > 0) TempAble = true;
            if (TempAble != Able) Able = TempAble;
        }


        if (Able)
            ButtonLogic.ButtonType = 2;
        else
            ButtonLogic.ButtonType = 4;
    }

    //开始拖动
    public void OnBeginDrag(PointerEventData eventData)
    {
        //在可以使用的状态下
        if (Able)
        {
            // Using gates OnDrag and OnEndDrag, so a drag begun without stock neither picks
            // targets nor spends stock.
            Using = true;
            if(CurrectAnimator!=null)
            CurrectAnimator.Play("触发");
        }
    }

    //拖动时
    public void OnDrag(PointerEventData eventData)
    {
        //当正在被拖动时
        if (Using)
        {
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                //如果这个物体包含触发器
                if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>() != null)
                {
                    //当物体是冰淇淋仓库时
                    if (eventData.pointerCurrentRaycast.gameObject.GetComponent<ButtonTarget>().TargetID == "冰淇淋库")
                    {
                        // The hovered object needs a ButtonTarget with the matching TargetID; the
                        // Pull taken from its GetSource component is what OnEndDrag flavours.
                        IceInfo = eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_Icecream_GetSource>();
                        IcecreamFaverInfo = eventData.pointerCurrentRaycast.gameObject.GetComponent<EventUnit_Icecream_GetSource>().IcecreamFaverInfo;
                        Debug.LogError("找到了冰淇淋库：" + IceInfo.gameObject.name);

                    }
                    else
                    {
                        // Any other hit, or no hit, clears both targets, so only the object under
                        // the pointer on the last drag frame counts at release.
                        IceInfo = null;
                        IcecreamFaverInfo = null;
                    }
                }
                else
                {
                    IceInfo = null;
                    IcecreamFaverInfo = null;
                }
            }
            else
            {
                IceInfo = null;
                IcecreamFaverInfo = null;
            }
        }
    }

    //拖动结束时
    public void OnEndDrag(PointerEventData eventData)
    {
        //关闭网格的显示选择
        if (WebGrid != null) WebGrid.Cmd_HideSelection();


        // A drag that never began (no stock) flavours nothing, even a target kept from a refusal.
        if (IcecreamFaverInfo != null && Using)
        {
            // Only an unflavoured Pull (NowFavor 0) that is not changing colour and shows its art
            // accepts a flavour; for example, FavorID 3 turns NowFavor from 0 to 3 and sets
            // ChangeFavor.
            if (IcecreamFaverInfo.NowFavor == 0 &&
                !IcecreamFaverInfo.ColorChange &&
                IcecreamFaverInfo.IcecreamArt.enabled)
            {
                Debug.LogError("触发了口味变化：" + FavorID);
                IcecreamFaverInfo.NowFavor = FavorID;

                IcecreamFaverInfo.ChangeFavor = true;
                // One unit of topping is spent per successful drop, and the grid's RefreshIcon
                // flag is set.
                CurrectSource.Count--;
                if (WebGrid != null) WebGrid.RefreshIcon = true;
                IcecreamFaverInfo = null;
                IceInfo = null;
                EventCenter.Instance.ChangeEvent.Invoke();

            }
            else
            {
                Debug.LogError("这个冰淇淋口味已经变了："+ IcecreamFaverInfo.gameObject.name);
            }
        }

        // Reset on every release, whatever the outcome, so Update resumes refreshing Able.
        Using = false;
    }
}
