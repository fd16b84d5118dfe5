/*
 * Keeps a list of item slots and answers queries against them. Adding and removing clamp to what
 * fits or what is held and return the amount actually moved; a locked inventory (UnableUse)
 * refuses both. Each instance registers with GlobalInventory on Start, unregisters when destroyed,
 * and redraws its text every frame. When AbleDrag is on, the drag handlers let the player carry
 * it. A drop on anything under "垃圾桶" destroys it as waste, and a drop on a guest or a line's
 * serving point goes to that guest's order check. Any drop that is not used returns it to where
 * the drag began.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 仓库：一个工作台（操作台、烤肉台……）或一份做好的菜品所装的物品
/// Holds item slots (ID, Count, MaxCount). A station keeps its slots; a finished dish (OrderType
/// set, AbleDrag on) holds its ingredients and is served by dragging it onto a guest or a line's
/// serving point, or thrown away by dragging it onto "垃圾桶".
/// </summary>
public class EventUnit_Inventory : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("仓库信息——————————————————————")]
    [Tooltip("仓库ID")]
    public string InventoryID;
    /// <summary>
    /// Slots are matched by ID, and the first match wins. An ID with no slot cannot be added to,
    /// because its space is 0.
    /// </summary>
    [Tooltip("仓库内的物品")]
    public List<Data_Trans> ItemList = new List<Data_Trans>();
    /// <summary>
    /// While set, space reads as 0, removals return 0, drags do not start and the text gains
    /// "(锁定)".
    /// </summary>
    [Tooltip("仓库不可用（被锁定）")]
    public bool UnableUse;
    [Tooltip("显示仓库内容的文本")]
    public Text Info_Show;

    [Header("成品相关——————————————————————")]
    [Tooltip("成品的菜品类型，空表示这是工作台而不是成品")]
    public string OrderType;
    [Tooltip("是否可以拖去上菜")]
    public bool AbleDrag;
    [Tooltip("丢弃时的音效")]
    public AudioClip WasteSoundEffect;

    // 拖动开始时的父物体和位置
    private Transform DragParent;
    /// <summary>
    /// Both this and DragParent are saved when a drag begins and restored when the drop is not
    /// used.
    /// </summary>
    private Vector3 DragPosition;
    /// <summary>
    /// Guards OnDrag and OnEndDrag, so a drag that began while the item could not be dragged or was
    /// locked moves nothing.
    /// </summary>
    private bool Dragging;

    private void Start()
    {
        if (GlobalInventory.Instance != null)
        {
            // Registering here and unregistering in OnDestroy keeps GlobalInventory's list in step
            // with the live inventories.
            GlobalInventory.Instance.Cmd_AddInventory(this);
        }
    }

    private void Update()
    {
        if (Info_Show != null)
        {
            Info_Show.text = Cmd_ReturnInfoWord();
        }
    }

    private void OnDestroy()
    {
        if (GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.Cmd_RemoveInventory(this);
        }
    }

    #region 物品查询与增减
    /// <summary>
    /// 返回ID相同的物品，没有则返回空
    /// </summary>
    public Data_Trans Cmd_SearchCurrectItem(string ItemID)
    {
        foreach (Data_Trans Item in ItemList)
        {
            if (Item.ID == ItemID)
            {
                return Item;
            }
        }
        return null;
    }

    /// <summary>
    /// 返回ID相同的物品，没有则返回一个数量为DefaultCount、上限为0的空白数据（不放入仓库）
    /// </summary>
    public Data_Trans Cmd_SearchCurrectItem(string ItemID, int DefaultCount)
    {
        // The default item is not added to ItemList, so changing its Count does not change this
        // inventory.
        Data_Trans Item = Cmd_SearchCurrectItem(ItemID);
        if (Item == null)
        {
            Item = new Data_Trans { ID = ItemID, Count = DefaultCount, MaxCount = 0 };
        }
        return Item;
    }

    /// <summary>
    /// 还能放入多少个该物品（上限为0或负数表示不限）
    /// </summary>
    public int Cmd_ReturnSpace(string ItemID)
    {
        if (UnableUse)
        {
            return 0;
        }
        Data_Trans Item = Cmd_SearchCurrectItem(ItemID);
        if (Item == null)
        {
            return 0;
        }
        // MaxCount 0 or below means unlimited. Returning int.MaxValue lets Mathf.Min in
        // Cmd_AddItem pick the requested count.
        if (Item.MaxCount <= 0)
        {
            return int.MaxValue;
        }
        // Example: MaxCount 5 and Count 3 give 2. A Count already above MaxCount gives 0 rather
        // than a negative number.
        return Mathf.Max(0, Item.MaxCount - Item.Count);
    }

    /// <summary>
    /// 放入物品，返回实际放入的数量
    /// </summary>
    public int Cmd_AddItem(string ItemID, int Count)
    {
        // Example: asking for 4 with space 2 adds 2 and returns 2. A zero or negative count adds
        // nothing and returns 0.
        int Able = Mathf.Min(Count, Cmd_ReturnSpace(ItemID));
        if (Able <= 0)
        {
            return 0;
        }
        // Space was positive, which needs an existing slot, so this lookup cannot return null.
        Cmd_SearchCurrectItem(ItemID).Count += Able;
        return Able;
    }

    /// <summary>
    /// 取出物品，返回实际取出的数量
    /// </summary>
    public int Cmd_RemoveItem(string ItemID, int Count)
    {
        Data_Trans Item = Cmd_SearchCurrectItem(ItemID);
        if (Item == null || UnableUse)
        {
            return 0;
        }
        // Clamped to what is held: asking for 3 from a Count of 1 removes 1 and returns 1.
        int Able = Mathf.Min(Count, Item.Count);
        if (Able <= 0)
        {
            return 0;
        }
        Item.Count -= Able;
        return Able;
    }

    /// <summary>
    /// 物品的当前数量
    /// </summary>
    public int Cmd_ReturnCount(string ItemID)
    {
        Data_Trans Item = Cmd_SearchCurrectItem(ItemID);
        return Item == null ? 0 : Item.Count;
    }

    /// <summary>
    /// 仓库里是否有任何物品
    /// </summary>
    public bool Cmd_HaveItem()
    {
        foreach (Data_Trans Item in ItemList)
        {
            if (Item.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 清空仓库（数量归零，格子保留）
    /// </summary>
    public void Cmd_CleanItem()
    {
        // Only the counts are zeroed; the slots and their MaxCount stay, so capacity is unchanged.
        foreach (Data_Trans Item in ItemList)
        {
            Item.Count = 0;
        }
    }

    /// <summary>
    /// 仓库内容的文字，例如 "面包1 肉饼2"
    /// </summary>
    public string Cmd_ReturnInfoWord()
    {
        string Word = "";
        foreach (Data_Trans Item in ItemList)
        {
            if (Item.Count > 0)
            {
                // Slots with no items are skipped, and ID and count are joined with no separator,
                // giving for example "面包1 肉饼2".
                Word += (Word.Length > 0 ? " " : "") + Item.ID + Item.Count;
            }
        }
        if (UnableUse)
        {
            Word += "(锁定)";
        }
        return Word;
    }
    #endregion

    #region 上菜与丢弃
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Only items with AbleDrag on that are not locked can start a drag.
        if (!AbleDrag || UnableUse)
        {
            return;
        }
        Dragging = true;
        DragParent = transform.parent;
        DragPosition = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!Dragging)
        {
            return;
        }
        transform.position = eventData.position;
    }

    /// <summary>
    /// 松手：放在客人或队伍的上菜点上就上菜，放在垃圾桶上就丢弃，否则回到原处
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!Dragging)
        {
            return;
        }
        Dragging = false;

        // The object the pointer is over at release decides what the drop means.
        GameObject Target = eventData.pointerCurrentRaycast.gameObject;
        bool Used = false;
        if (Target != null && !UnableUse)
        {
            // The bin is tested first and the test walks up through parents, so dropping on any
            // child of the bin counts as the bin.
            if (Cmd_IsTrashCan(Target.transform))
            {
                Cmd_ThrowAway();
                Used = true;
            }
            else
            {
                // Looks for a guest on the target or its parents. Failing that, PlayerDataManager
                // is asked for the guest belonging to the line whose serving point was hit.
                GuestAction Guest = Target.GetComponentInParent<GuestAction>();
                if (Guest == null && PlayerDataManager.Instance != null)
                {
                    Guest = PlayerDataManager.Instance.Cmd_ReturnLineGuest(Target);
                }
                if (Guest != null)
                {
                    // Used becomes true only when the guest accepts the dish, so a refused dish
                    // goes back.
                    Used = Cmd_ServeToGuest(Guest);
                }
            }
        }

        if (!Used)
        {
            // 回到原来的位置
            transform.SetParent(DragParent);
            // Both the parent and the world position saved at the start of the drag are restored.
            transform.position = DragPosition;
        }
    }

    /// <summary>
    /// 把这份菜交给客人，对上了订单就上菜成功
    /// </summary>
    public bool Cmd_ServeToGuest(GuestAction Guest)
    {
        // An item with an empty OrderType is a station, not a dish, so it can never be served.
        if (Guest == null || UnableUse || string.IsNullOrEmpty(OrderType))
        {
            return false;
        }
        // The guest compares its order against this object, and its answer decides whether the
        // serve succeeded.
        return Guest.Cmd_CompareOrder(this.gameObject);
    }

    /// <summary>
    /// 丢弃这份菜：算作生成废品
    /// </summary>
    public void Cmd_ThrowAway()
    {
        if (UnableUse)
        {
            return;
        }
        if (EventCenter.Instance != null)
        {
            EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品").Active = true;
        }
        if (WasteSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(WasteSoundEffect);
        }
        // Destroy takes effect only at the end of the frame. Locking first makes any later serve
        // or throw-away call in the same frame do nothing.
        UnableUse = true;
        Destroy(this.gameObject);
    }

    private bool Cmd_IsTrashCan(Transform Target)
    {
        // Walks from the target up to the root. Any node named exactly "垃圾桶" counts as the bin.
        for (Transform Node = Target; Node != null; Node = Node.parent)
        {
            if (Node.name == "垃圾桶")
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
