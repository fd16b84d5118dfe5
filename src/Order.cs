using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一位客人的订单：还没上的菜
/// A guest's order: the dishes still to be served. A served dish is removed from Info, so the
/// order is complete when Info is empty.
/// </summary>
[System.Serializable]
public class Order
{
    [Tooltip("订单里的菜")]
    public List<OrderInfo> Info = new List<OrderInfo>();
}
