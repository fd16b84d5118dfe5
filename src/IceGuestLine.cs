using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 冰淇淋关卡的排队队伍：队头在LinePoint，后面的客人依次往后排LineSpace
/// One queue of the ice level. LineCount is its number (its index in
/// IcePlayerDataManager.GuestLineList); GuestList[0] is the guest at the head, who is served.
/// </summary>
[System.Serializable]
public class IceGuestLine
{
    [Tooltip("队伍编号")]
    public int LineCount;
    [Tooltip("队伍里的客人，第一个是队头")]
    public List<IceGuestAction> GuestList = new List<IceGuestAction>();
    [Tooltip("队头位置")]
    public RectTransform LinePoint;
    [Tooltip("后面每个客人相对前一个的位移")]
    public Vector2 LineSpace = new Vector2(0, 120);
}
