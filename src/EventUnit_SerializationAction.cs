using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 打包按钮：把操作台上的材料做成一份成品，放上货架
/// A press turns what lies on SourceInventory into one finished dish: a Product_Prefab copy put on
/// the first shelf grid with room, whose EventUnit_Inventory gets OrderType, ProductInventoryID and
/// a copy of the ingredients. The table is then emptied. Nothing happens while a NeedItemID is
/// missing, the table is locked or the shelf is full. Cmd_ButtonDown_Clean throws the table's
/// contents away, which counts as waste.
/// </summary>
public class EventUnit_SerializationAction : MonoBehaviour
{
    [Header("材料相关——————————————————————")]
    [Tooltip("材料所在的操作台")]
    public EventUnit_Inventory SourceInventory;
    [Tooltip("做成成品必须具备的材料ID")]
    public List<string> NeedItemID = new List<string>();

    [Header("成品相关——————————————————————")]
    [Tooltip("成品的菜品类型，例如 汉堡")]
    public string OrderType;
    [Tooltip("成品的仓库ID，例如 汉堡_货架")]
    public string ProductInventoryID;
    [Tooltip("成品预制体（带EventUnit_Inventory）")]
    public GameObject Product_Prefab;
    [Tooltip("放成品的货架")]
    public ShelvesManager TargetShelves;

    [Header("音效相关——————————————————————")]
    [Tooltip("打包时的音效")]
    public AudioClip CurrectSoundEffect;
    [Tooltip("丢弃时的音效")]
    public AudioClip WasteSoundEffect;

    /// <summary>
    /// 按下打包按钮
    /// </summary>
    public void Cmd_ButtonDown_Active()
    {
        if (!Cmd_AbleConfirm())
        {
            return;
        }
        ShelveData Shelve = TargetShelves.Cmd_ReturnEmptyShelve();

        GameObject Product = Instantiate(Product_Prefab, Shelve.Icon_Grid.transform);
        Product.transform.localPosition = Vector3.zero;
        EventUnit_Inventory ProductInventory = Product.GetComponent<EventUnit_Inventory>();
        ProductInventory.InventoryID = ProductInventoryID;
        ProductInventory.OrderType = OrderType;
        ProductInventory.AbleDrag = true;
        ProductInventory.UnableUse = false;
        ProductInventory.ItemList = new List<Data_Trans>();
        foreach (Data_Trans Item in SourceInventory.ItemList)
        {
            if (Item.Count > 0)
            {
                // 成品里每样材料都是满的，上限等于数量
                ProductInventory.ItemList.Add(new Data_Trans { ID = Item.ID, Count = Item.Count, MaxCount = Item.Count });
            }
        }
        SourceInventory.Cmd_CleanItem();

        if (CurrectSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectSoundEffect);
        }
        if (EventCenter.Instance != null)
        {
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }

    /// <summary>
    /// 现在能否打包
    /// </summary>
    public bool Cmd_AbleConfirm()
    {
        if (SourceInventory == null || SourceInventory.UnableUse || Product_Prefab == null || TargetShelves == null)
        {
            return false;
        }
        foreach (string ID in NeedItemID)
        {
            if (SourceInventory.Cmd_ReturnCount(ID) <= 0)
            {
                return false;
            }
        }
        return SourceInventory.Cmd_HaveItem() && TargetShelves.Cmd_ReturnEmptyShelve() != null;
    }

    /// <summary>
    /// 倒掉操作台上的材料：算作生成废品
    /// </summary>
    public void Cmd_ButtonDown_Clean()
    {
        if (SourceInventory == null || SourceInventory.UnableUse || !SourceInventory.Cmd_HaveItem())
        {
            return;
        }
        SourceInventory.Cmd_CleanItem();
        if (EventCenter.Instance != null)
        {
            EventCenter.Instance.Cmd_ReturnCurrectEvent("生成废品").Active = true;
        }
        if (WasteSoundEffect != null && GlobalInventory.Instance != null)
        {
            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(WasteSoundEffect);
        }
    }
}
