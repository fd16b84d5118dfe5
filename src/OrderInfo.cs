using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 订单中的一份菜：菜品类型和它的材料
/// One dish of an order: its type ("汉堡", "饮料", "沙拉", ...) and its ingredients with their
/// counts. A finished dish matches when its type is the same and it holds exactly these
/// ingredients.
/// </summary>
[System.Serializable]
public class OrderInfo
{
    [Tooltip("菜品类型")]
    public string OrderType;
    [Tooltip("菜品的材料列表")]
    public List<Data_Trans> OrderList = new List<Data_Trans>();
    [Tooltip("这份菜的价格")]
    public int Value;
    [Tooltip("是否是海神追加的订单")]
    public bool SeaGod;

    /// <summary>
    /// 复制一份订单信息
    /// </summary>
    public OrderInfo Cmd_Copy()
    {
        OrderInfo Copy = new OrderInfo { OrderType = OrderType, Value = Value, SeaGod = SeaGod, OrderList = new List<Data_Trans>() };
        if (OrderList != null)
        {
            foreach (Data_Trans Item in OrderList)
            {
                Copy.OrderList.Add(Data_Trans.Cmd_Copy(Item));
            }
        }
        return Copy;
    }

    /// <summary>
    /// 这份成品是否正好是这份菜：类型相同，材料和数量完全一致
    /// </summary>
    public bool Cmd_MatchItem(EventUnit_Inventory Item)
    {
        if (Item == null || Item.OrderType != OrderType)
        {
            return false;
        }
        foreach (Data_Trans Need in OrderList)
        {
            if (Item.Cmd_ReturnCount(Need.ID) != Need.Count)
            {
                return false;
            }
        }
        foreach (Data_Trans Have in Item.ItemList)
        {
            if (Have.Count <= 0)
            {
                continue;
            }
            bool Found = false;
            foreach (Data_Trans Need in OrderList)
            {
                if (Need.ID == Have.ID)
                {
                    Found = true;
                    break;
                }
            }
            if (!Found)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 这份菜的文字，例如 "汉堡(面包1 肉饼1 芝士1)"
    /// </summary>
    public string Cmd_ReturnOrderWord()
    {
        string Word = "";
        foreach (Data_Trans Item in OrderList)
        {
            Word += (Word.Length > 0 ? " " : "") + Item.ID + Item.Count;
        }
        return OrderType + "(" + Word + ")";
    }
}
