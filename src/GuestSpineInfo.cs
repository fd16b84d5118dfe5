/*
 * Serializable pairing of a guest type number with the Spine skin names listed for it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 顾客的Spine造型信息：某类顾客可选的造型名
/// </summary>
[System.Serializable]
public class GuestSpineInfo
{
    [Tooltip("顾客类型编号")]
    public int GuestType;
    [Tooltip("可选的Spine造型名")]
    public List<string> GuestSpineID = new List<string>();
}
