/*
 * Builds guest orders as new Order objects. Each dish is either a burger assembled at random from
 * the base and extra lists, or a Cmd_Copy of an inspector template, so the dish's list is a new
 * one. Cmd_CreatOrder and Cmd_BurgerOrder only loop over the single-dish builders.
 * Cmd_GetRandomOrderInfo chooses between a burger and another dish by BurgerRate. Only the first
 * instance in the scene registers as Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 订单管理器：为客人生成订单
/// Scene singleton making guests' orders. A burger is the base ingredients plus up to
/// BurgerExtraMax random extras (an extra with the ID of a base ingredient adds to its count); other
/// dishes are copies of OtherOrderList entries. Every dish carries its price in OrderInfo.Value.
/// </summary>
public class OrderManager : MonoBehaviour
{
    public static OrderManager Instance;

    [Header("汉堡订单——————————————————————")]
    [Tooltip("汉堡必备的材料，例如 面包1 肉饼1")]
    public List<Data_Trans> BurgerBaseList = new List<Data_Trans>();
    [Tooltip("汉堡可选的额外材料，例如 芝士1 生菜1")]
    public List<Data_Trans> BurgerExtraList = new List<Data_Trans>();
    [Tooltip("汉堡最多加几样额外材料")]
    public int BurgerExtraMax = 2;
    [Tooltip("汉堡基础价格")]
    public int BurgerBaseValue = 10;
    [Tooltip("每样额外材料加价")]
    public int ExtraItemValue = 3;

    [Header("其他订单——————————————————————")]
    [Tooltip("点汉堡的概率（百分比），其余点其他菜品")]
    public int BurgerRate = 70;
    [Tooltip("其他菜品的订单模板（含价格）")]
    public List<OrderInfo> OtherOrderList = new List<OrderInfo>();
    [Tooltip("沙拉订单模板（含价格）")]
    public OrderInfo SaladOrder = new OrderInfo { OrderType = "沙拉", Value = 8, OrderList = new List<Data_Trans> { new Data_Trans { ID = "沙拉", Count = 1, MaxCount = 1 } } };

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            // A later duplicate removes only this component, not its GameObject, and Instance
            // keeps pointing at the first manager.
            Destroy(this);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// 生成一位客人的订单，包含OrderCount份菜
    /// </summary>
    public Order Cmd_CreatOrder(int OrderCount)
    {
        Order NewOrder = new Order();
        // A null dish is skipped, so the order can end up with fewer than OrderCount dishes, or
        // with none when BurgerBaseList and OtherOrderList are both empty.
        for (int i = 0; i < OrderCount; i++)
        {
            OrderInfo Dish = Cmd_GetRandomOrderInfo();
            if (Dish != null)
            {
                NewOrder.Info.Add(Dish);
            }
        }
        return NewOrder;
    }

    /// <summary>
    /// 生成一份全是汉堡的订单，包含MaxOrderCount个汉堡
    /// </summary>
    public Order Cmd_BurgerOrder(int MaxOrderCount)
    {
        Order NewOrder = new Order();
        for (int i = 0; i < MaxOrderCount; i++)
        {
            NewOrder.Info.Add(Cmd_GetBurgerOrderInfo());
        }
        return NewOrder;
    }

    /// <summary>
    /// 随机一份汉堡
    /// </summary>
    public OrderInfo Cmd_GetBurgerOrderInfo()
    {
        OrderInfo Burger = new OrderInfo { OrderType = "汉堡", Value = BurgerBaseValue };
        foreach (Data_Trans Item in BurgerBaseList)
        {
            Burger.OrderList.Add(Data_Trans.Cmd_Copy(Item));
        }

        // 不重复地挑选额外材料
        List<Data_Trans> Extras = new List<Data_Trans>(BurgerExtraList);
        // The integer Random.Range excludes its upper bound, so ExtraCount runs from 0 to
        // min(BurgerExtraMax, extras). For example, a max of 2 with 3 extras gives 0, 1 or 2.
        int ExtraCount = Random.Range(0, Mathf.Min(BurgerExtraMax, Extras.Count) + 1);
        for (int i = 0; i < ExtraCount; i++)
        {
            int Index = Random.Range(0, Extras.Count);
            Data_Trans Extra = Extras[Index];
            // Removing the pick from the working copy stops the same extra from being chosen
            // twice, and the inspector list is left as it was.
            Extras.RemoveAt(Index);

            Data_Trans Same = Burger.OrderList.Find((Data_Trans d) => d.ID == Extra.ID);
            if (Same != null)
            {
                // For example, a base of 肉饼1 plus an extra of 肉饼1 gives 肉饼2 instead of a second
                // entry, and the price still goes up by ExtraItemValue.
                Same.Count += Extra.Count;
            }
            else
            {
                Burger.OrderList.Add(Data_Trans.Cmd_Copy(Extra));
            }
            // The price is BurgerBaseValue + ExtraCount × ExtraItemValue, for example 10 + 2 × 3 =
            // 16.
            Burger.Value += ExtraItemValue;
        }
        return Burger;
    }

    /// <summary>
    /// 一份沙拉
    /// </summary>
    public OrderInfo Cmd_GetSaladOrder()
    {
        return SaladOrder.Cmd_Copy();
    }

    /// <summary>
    /// 随机一份菜（汉堡或其他菜品），没有可点的菜时返回空
    /// </summary>
    public OrderInfo Cmd_GetRandomOrderInfo()
    {
        bool AbleBurger = BurgerBaseList.Count > 0;
        bool AbleOther = OtherOrderList.Count > 0;
        // When there are no other dishes, a burger is chosen whatever BurgerRate is.
        // Random.Range(0, 100) gives 0 to 99, so a BurgerRate of 70 means a 70% chance of a
        // burger, 0 means never and 100 or more means always.
        if (AbleBurger && (!AbleOther || Random.Range(0, 100) < BurgerRate))
        {
            return Cmd_GetBurgerOrderInfo();
        }
        if (AbleOther)
        {
            return OtherOrderList[Random.Range(0, OtherOrderList.Count)].Cmd_Copy();
        }
        return null;
    }
}
