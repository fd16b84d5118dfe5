/*
 * Serializable data holder with no behaviour: a layer number, money, upgrade count and point
 * totals, and two separate lists of LvUpInfo unlock states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 调香师关卡的得分信息
[Serializable]
// 爬塔模式的得分信息
public class InfinityScore
{
    [Tooltip("当前关卡层数")]
    public int Layer;
    [Tooltip("当前获得的金钱")]
    public int GetMoney;
    [Tooltip("现在拿到升级项的次数")]
    public int NowLvUpCount;
    [Tooltip("现在拥有的技能点点数")]
    public int NowLvUpPoint;
    [Tooltip("现在升级项的解锁情况")]
    public List<LvUpInfo> RogueLvUpInfoList_Base;
    [Tooltip("现在升级项的解锁情况")]
    public List<LvUpInfo> RogueLvUpInfoList_InfinityGrow;
}
