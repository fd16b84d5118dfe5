using System;
using UnityEngine;

/// <summary>
/// The skin one guest type wears (element of LootManager.GuestSkinList).
/// </summary>
[Serializable]
public class GuestSkinInfo
{
    [Tooltip("顾客类型")]
    public int GuestType;
    [Tooltip("使用的皮肤ID，留空则用默认皮肤")]
    public string GuestSkinID;
}
