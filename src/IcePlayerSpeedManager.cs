using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 冰淇淋关卡的节奏：每送出几份冰淇淋，之后的订单就多一份材料
/// The pace of the ice level. currentIngredientCount is how many scoops and toppings a new order
/// holds (IceOrderCombiner); every OrdersPerStep desserts served (SandOrderEvent) it grows by one,
/// up to MaxIngredientCount.
/// </summary>
public class IcePlayerSpeedManager : MonoBehaviour
{
    public static IcePlayerSpeedManager Instance;

    [Tooltip("新订单的材料数（冰淇淋球加小料）")]
    public int currentIngredientCount = 2;
    [Tooltip("材料数上限")]
    public int MaxIngredientCount = 5;
    [Tooltip("每送出几份，材料数加一")]
    public int OrdersPerStep = 3;
    [Tooltip("已送出的份数")]
    public int SandOrderCount;
    [Tooltip("送出冰淇淋事件")]
    public UnityEvent SandOrderEvent = new UnityEvent();

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        SandOrderEvent.AddListener(Cmd_SandOrder);
    }

    /// <summary>
    /// 送出了一份冰淇淋
    /// </summary>
    public void Cmd_SandOrder()
    {
        SandOrderCount++;
        if (SandOrderCount % Mathf.Max(OrdersPerStep, 1) == 0 && currentIngredientCount < MaxIngredientCount)
        {
            currentIngredientCount++;
        }
    }
}
