using System;
using UnityEngine;

/// <summary>
/// 特殊事件：一种小偷或害虫
/// From level UnlockQuest on, while the level is open, it comes whenever it has been away for
/// ActiveTime seconds (PlayerDataManager.Cmd_SPEventConfirm).
/// </summary>
[Serializable]
public class SPEventInfo
{
    [Tooltip("小偷或害虫的类型编号与预制体（小偷的编号记入SPTypeList，害虫的编号记入BeforeSPEvent）")]
    public GuestInfo Info;
    [Tooltip("从第几关（关卡真实编号）起出现")]
    public int UnlockQuest;
    [Tooltip("不在场多少秒后到来")]
    public float ActiveTime;
    [Tooltip("到来计时器")]
    public float Timer;
}
