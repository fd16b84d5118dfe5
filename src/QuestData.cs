using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level: which map and mode it belongs to, its number, its rules and its star targets.
/// Kept in QuestData_Calculator.AllQuestData and compared by reference.
/// </summary>
[Serializable]
public class QuestData
{
    [Tooltip("所属地图ID")]
    public int MapMode;
    [Tooltip("所属游戏模式（难度页签）")]
    public int PlayMode;
    [Tooltip("关卡真实编号（全局唯一，对应得分数据的关卡编号）")]
    public int TrueQuestNum;
    [Tooltip("关卡显示编号")]
    public int QuestNum;

    [Tooltip("是否为点赞模式关卡")]
    public bool LikeMode;
    [Tooltip("是否锁定（未开放）")]
    public bool Locked;
    [Tooltip("是否限制生命")]
    public bool HPLimit;

    [Tooltip("一星所需营业额")]
    public int StarScore_1;
    [Tooltip("二星所需营业额")]
    public int StarScore_2;
    [Tooltip("三星所需营业额")]
    public int StarScore_3;
    [Tooltip("小费模式的小费目标")]
    public int TipValue;
    [Tooltip("本关出现的特殊顾客、小偷和害虫类型，第一位开场就来；空则为所有已解锁的")]
    public List<int> GuestTypeList = new List<int>();
}
