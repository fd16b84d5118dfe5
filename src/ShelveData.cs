using UnityEngine;

/// <summary>
/// 货架的一格：放成品的网格和能放几个
/// </summary>
[System.Serializable]
public class ShelveData
{
    [Tooltip("存放成品的网格")]
    public GameObject Icon_Grid;
    [Tooltip("这一格最多放几个成品")]
    public int MaxCount = 1;
}
