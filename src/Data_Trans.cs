using UnityEngine;

/// <summary>
/// One kind of item and how many of it: a slot of a station's inventory, an ingredient of an order,
/// or an ingredient of a finished dish. Held by reference, so changing Count changes the slot.
/// </summary>
[System.Serializable]
public class Data_Trans
{
    [Tooltip("物品ID")]
    public string ID;
    [Tooltip("当前数量")]
    public int Count;
    [Tooltip("最大数量（库存上限）")]
    public int MaxCount;

    /// <summary>
    /// 复制一份物品数据，修改复制品不会影响原数据
    /// </summary>
    public static Data_Trans Cmd_Copy(Data_Trans Source)
    {
        if (Source == null)
        {
            return null;
        }
        return new Data_Trans { ID = Source.ID, Count = Source.Count, MaxCount = Source.MaxCount };
    }
}
