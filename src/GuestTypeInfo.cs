using System;
using UnityEngine;

/// <summary>
/// When a guest type first appears: the level number it unlocks at.
/// </summary>
[Serializable]
public class GuestTypeInfo
{
    [Tooltip("顾客类型ID")]
    public int GuestID;
    [Tooltip("解锁关卡编号")]
    public int UnlockQuest;
}
