using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that builds random orders for guests.
/// </summary>
public class IceOrderCombiner : MonoBehaviour
{
    /// <summary>
    /// 订单管理器单例化
    /// </summary>
    [Tooltip("单例化订单组合器")]
    public static IceOrderCombiner Instance;

    [Header("组合订单相关变量————————————————")]
    /// <summary>
    /// 可用的小料列表
    /// </summary>
    [Tooltip("基础的小料数量详情")]
    public List<Data_Trans> OriginalIngredientsData;

    /// <summary>
    /// 冰淇淋单球基础价值
    /// </summary>
    [Tooltip("冰淇淋的单球基础价值")]
    public int Icecream_BaseValue;

    /// <summary>
    /// 不同类型冰淇淋的额外价值
    /// </summary>
    [Tooltip("冰淇淋的口味额外加值")]
    public List<int> IcecreamExtraValue;

    [Header("松饼订单相关变量————————————————")]
    /// <summary>
    /// 获得松饼订单的概率
    /// 100为保底
    /// </summary>
    [Tooltip("松饼订单的获得概率")]
    public int PancakeRange;

    /// <summary>
    /// 双份松饼订单的概率
    /// </summary>
    [Tooltip("松饼订单要两片的概率")]
    public int DoublePancakeRange;

    /// <summary>
    /// 松饼的餐品信息
    /// </summary>
    [Tooltip("松饼餐品信息")]
    public Data_Trans PancakeData;

    private void Awake()
    {
        // A second combiner removes only this component, so the first one stays as the Instance.
        if (Instance != null)
        {
            Destroy(this);
        }
        else
        {
            IceOrderCombiner.Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 创建一个显性假订单冰淇淋（用于情绪系统）
    /// </summary>
    /// <returns></returns>
    public IcecreamOrder Cmd_CreatOrder()
    {
        //目标订单
        IcecreamOrder _currectOrder = new IcecreamOrder();
        //随机包装类型
        _currectOrder.PackageType = Random.Range(1, 3);
        //小料填量
        int _ingredientCount = IcePlayerSpeedManager.Instance.currentIngredientCount;
        //口味填量
        int _flavorInfo = Random.Range(1, _ingredientCount + 1);
        //重新生成口味
        _currectOrder.FavorCount = new List<int>();
        for (int i = 0; i < _flavorInfo; i++)
        {
            // Each scoop flavor is 1 to 4.
            _currectOrder.FavorCount.Add(Random.Range(1, 5));
        }
        //对剩下的数量随机选取小料
        _ingredientCount = _ingredientCount - _flavorInfo;
        _currectOrder.IngredientsInfo = new List<Data_Trans>();
        //循环判定
        int _step = 0;
        // A pick counts only when it adds a new topping or raises one below its cap, so no more
        // picks count than the caps hold together (the first of each always counts).
        int _capacity = 0;
        foreach (Data_Trans data in OriginalIngredientsData)
        {
            _capacity += Mathf.Max(1, data.MaxCount * _flavorInfo);
        }
        while (_step < _ingredientCount && _step < _capacity)
        {
            Data_Trans _originalData = OriginalIngredientsData[Random.Range(0, OriginalIngredientsData.Count)];
            //循环判定标记
            bool judgment_ID = false;
            bool judgment_Step = false;
            foreach (Data_Trans data in _currectOrder.IngredientsInfo)
            {
                if (data.ID == _originalData.ID)
                {
                    judgment_ID = true;
                    // The cap on each topping grows with the scoop count: MaxCount 1 with 3 scoops
                    // allows up to 3.
                    if (data.Count < _originalData.MaxCount * _flavorInfo)
                    {
                        //计数
                        data.Count = data.Count + 1;
                        judgment_Step = true;
                    }
                }
            }
            if (!judgment_ID)
            {
                // The template is copied so that counting never changes the shared
                // OriginalIngredientsData.
                Data_Trans _newData = Data_Trans.Cmd_Copy(_originalData);
                _newData.Count = 1;
                _currectOrder.IngredientsInfo.Add(_newData);
                judgment_Step = true;
            }
            //步进判定
            if (judgment_Step)
            {
                _step++;
            }
        }
        return _currectOrder;
    }

    /// <summary>
    /// 生成假的松饼订单
    /// </summary>
    /// <returns></returns>
    public OrderInfo Cmd_CreatPancakeOrder()
    {
        OrderInfo _newOrder = null;
        // PancakeRange is a percent chance; 100 or more always gives an order, 0 never does.
        // Otherwise the method returns null.
        if (Random.Range(0, 100) < this.PancakeRange)
        {
            _newOrder = new OrderInfo();
            _newOrder.OrderType = "松饼盘";
            _newOrder.OrderList = new List<Data_Trans>();
            Data_Trans _data = Data_Trans.Cmd_Copy(this.PancakeData);
            // DoublePancakeRange is the percent chance of two pancakes instead of the template
            // count.
            if (Random.Range(0, 100) < this.DoublePancakeRange)
            {
                _data.Count = 2;
            }
            _newOrder.OrderList.Add(_data);
        }
        return _newOrder;
    }

}

//逻辑订单类
#region 冰淇淋订单类组
/// <summary>
/// 冰淇淋类型订单
/// </summary>
[System.Serializable]
public class IcecreamOrder
{
    /// <summary>
    /// 包装类型
    /// </summary>
    [Tooltip("包装类型")]
    public int PackageType;

    /// <summary>
    /// 口味统计
    /// </summary>
    [Tooltip("口味统计")]
    public List<int> FavorCount;

    /// <summary>
    /// 小料类型统计
    /// </summary>
    [Tooltip("小料详情")]
    public List<Data_Trans> IngredientsInfo;
}
#endregion
