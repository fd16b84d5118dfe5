/*
 * Builds a full table of target scores from sparse edited entries. Cmd_CalculateQuestInfo sorts
 * the edited list by level number. For every number from 0 up to the highest edited one, it uses
 * the edited score if present. Otherwise it interpolates between the nearest edited levels below
 * and above, or copies the only neighbour that exists. Each run replaces CurrectQuestInfo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡目标得分管理：根据编辑的关卡数据补全每一关的目标得分
/// </summary>
public class QuestInfoManager : MonoBehaviour
{
    [Header("关卡编辑信息————————————")]
    [Tooltip("编辑的关卡数据信息")]
    public List<QuestInfo> EditQuestInfo;

    [Header("计算结果——————————————")]
    [Tooltip("基于编辑的关卡数据信息求出的正式关卡信息")]
    public List<QuestInfo> CurrectQuestInfo;


    // Start is called before the first frame update
    void Start()
    {
        Cmd_CalculateQuestInfo();
    }

    // 命令：计算正式关卡信息
    public void Cmd_CalculateQuestInfo()
    {
        // The result is cleared first, so an empty or missing edit list leaves an empty result
        // rather than old entries.
        CurrectQuestInfo.Clear();

        if (EditQuestInfo == null || EditQuestInfo.Count == 0)
        {
            Debug.LogWarning("EditQuestInfo 为空，无法计算关卡信息");
            return;
        }

        // 按关卡编号从小到大排序
        EditQuestInfo.Sort((InfoA, InfoB) => InfoA.QuestNum.CompareTo(InfoB.QuestNum));
        // After sorting, the last element has the highest level number, which bounds the loop.
        int LastQuestNum = EditQuestInfo[EditQuestInfo.Count - 1].QuestNum;         // 最后一关的编号

        for (int i = 0; i <= LastQuestNum; i++)
        {
            int SearchNum = i;
            // With duplicate numbers, Find returns the first one after sorting, and List.Sort is
            // not stable, so which duplicate wins is not fixed.
            QuestInfo EditInfo = EditQuestInfo.Find(EachInfo => EachInfo.QuestNum == SearchNum);

            int NowScore;
            if (EditInfo != null)
            {
                // 有编辑过的数据，直接使用
                NowScore = EditInfo.QuestScore;
            }
            else
            {
                // 没有编辑过的数据，根据前后关卡求出
                QuestInfo PreviousInfo = FindPreviousQuest(i);
                QuestInfo NextInfo = FindNextQuest(i);
                if (PreviousInfo != null && NextInfo != null)
                {
                    NowScore = InterpolateQuestScore(PreviousInfo, NextInfo, i);
                }
                else if (PreviousInfo != null)
                {
                    NowScore = PreviousInfo.QuestScore;
                }
                else if (NextInfo != null)
                {
                    // Numbers below the lowest edited level take that level's score.
                    NowScore = NextInfo.QuestScore;
                }
                else
                {
                    NowScore = 0;
                }
            }

            CurrectQuestInfo.Add(new QuestInfo { QuestNum = i, QuestScore = NowScore });
        }

        Debug.Log(string.Format("已计算从第 0 关到第 {0} 关的关卡信息，共 {1} 关", LastQuestNum, CurrectQuestInfo.Count));
    }

    // 方法：找到编号小于当前关卡的最近一关
    private QuestInfo FindPreviousQuest(int currentQuestNum)
    {
        QuestInfo Result = null;
        foreach (QuestInfo EachInfo in EditQuestInfo)
        {
            // Only strictly lower numbers count, and the highest of them is kept; an equal number
            // would already have been found as an edited entry.
            if (EachInfo.QuestNum < currentQuestNum && (Result == null || EachInfo.QuestNum > Result.QuestNum))
            {
                Result = EachInfo;
            }
        }
        return Result;
    }

    // 方法：找到编号大于当前关卡的最近一关
    private QuestInfo FindNextQuest(int currentQuestNum)
    {
        QuestInfo Result = null;
        foreach (QuestInfo EachInfo in EditQuestInfo)
        {
            if (EachInfo.QuestNum > currentQuestNum && (Result == null || EachInfo.QuestNum < Result.QuestNum))
            {
                Result = EachInfo;
            }
        }
        return Result;
    }

    // 方法：在前后两关之间按比例求出目标得分
    private int InterpolateQuestScore(QuestInfo previous, QuestInfo next, int currentQuestNum)
    {
        // Example: level 3 between edited level 1 (score 100) and level 5 (score 300) gives Rate
        // 0.5 and a score of 200; the int cast drops any fraction.
        float Rate = (float)(currentQuestNum - previous.QuestNum) / (next.QuestNum - previous.QuestNum);
        return (int)Mathf.Lerp(previous.QuestScore, next.QuestScore, Rate);
    }
}

/// <summary>
/// 关卡目标得分信息
/// </summary>
[System.Serializable]
public class QuestInfo
{
    [Tooltip("关卡目标得分")]
    public int QuestScore;
    [Tooltip("关卡编号")]
    public int QuestNum;
}
