/*
 * Serializable entry for a weighted pick: GuestRate is relative, so rates 1 and 3 give 25% and
 * 75%.
 */
using UnityEngine;

/// <summary>
/// 顾客类型信息：类型编号和它的预制体
/// </summary>
[System.Serializable]
public class GuestInfo
{
    [Tooltip("顾客类型编号")]
    public int GuestType;
    [Tooltip("顾客预制体")]
    public GameObject Guest_Prefab;
    [Tooltip("出现权重")]
    public int GuestRate = 1;
    [Tooltip("是否是特殊顾客（场上同时只能有一个）")]
    public bool Special;
    [Tooltip("同伴的顾客类型：这类客人来时同伴一起来（-1为没有）")]
    public int PartnerType = -1;
}
