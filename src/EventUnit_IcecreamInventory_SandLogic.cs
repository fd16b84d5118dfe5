using System;
using UnityEngine;

/// <summary>
/// 组装台冰淇淋的送出逻辑：冰淇淋改变后，把它写成一份菜，通知各位客人的订单气泡
/// After a dessert changes, its package becomes the OrderType of the EventUnit_Inventory holding
/// its contents ("甜筒" or "冰淇淋盒", empty without a package), so it is served like any dish
/// (OrderInfo.Cmd_MatchItem); the dessert as an OrderInfo then goes to NowIceInfoEvent, where
/// each guest's bubble shows whether it covers the order.
/// </summary>
public class EventUnit_IcecreamInventory_SandLogic : MonoBehaviour
{
    public static EventUnit_IcecreamInventory_SandLogic Instance;

    /// <summary>
    /// 当前冰淇淋的内容
    /// </summary>
    public event Action<OrderInfo> NowIceInfoEvent;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// 包装类型对应的菜品类型
    /// </summary>
    public static string Cmd_ReturnOrderType(int PackageType)
    {
        switch (PackageType)
        {
            case 1:
                return "甜筒";
            case 2:
                return "冰淇淋盒";
        }
        return "";
    }

    /// <summary>
    /// 把冰淇淋写进它的仓库，并广播它的内容
    /// </summary>
    public void Cmd_ChangeIcecreamInventoryToBaseInventory(EventUnit_Inventory Inventory, EventUnit_IcecreamInventory Icecream)
    {
        Inventory.OrderType = Cmd_ReturnOrderType(Icecream.PackageStatus);
        OrderInfo NowIce = new OrderInfo { OrderType = Inventory.OrderType };
        foreach (Data_Trans Item in Inventory.ItemList)
        {
            NowIce.OrderList.Add(Data_Trans.Cmd_Copy(Item));
        }
        NowIceInfoEvent?.Invoke(NowIce);
    }
}
