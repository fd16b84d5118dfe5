using System;
using UnityEngine;

/// <summary>
/// Best result of one level. QuestNum equals the level's QuestData.TrueQuestNum. Score is 0, 2, 4
/// or 6; 2 or more counts as cleared.
/// </summary>
[Serializable]
public class ScoreInfo
{
    [Tooltip("关卡编号（对应关卡数据的真实编号）")]
    public int QuestNum;
    [Tooltip("最高得分：0、2、4、6，2及以上为通关")]
    public int Score;
    [Tooltip("是否达成零废品")]
    public bool NoWaste;
    [Tooltip("是否达成全部订单完成")]
    public bool CompleteOrder;
}
