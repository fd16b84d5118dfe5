using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One upgrade item. The same class serves the main game's store
/// (QuestData_Calculator.LvUpInfoList) and the ice-cream store (LvUpData.LvUpInfoList); ID is the
/// lookup key in code and IDNum the key in save files.
/// </summary>
[Serializable]
public class LvUpInfo
{
    [Tooltip("升级项ID")]
    public string ID;
    [Tooltip("升级项数字ID（存档用）")]
    public int IDNum;
    [Tooltip("升级项名称")]
    public string Name;
    [Tooltip("升级项描述")]
    public string Describe;
    [Tooltip("升级项图标")]
    public Sprite Icon;
    [Tooltip("所属类型：设备或角色")]
    public string Type;
    [Tooltip("解锁此升级项的地图ID")]
    public int UnlcokMap;

    [Tooltip("当前等级")]
    public int NowLv;
    [Tooltip("最高等级")]
    public int MaxLv;
    [Tooltip("基础费用")]
    public int Cost_Base;
    [Tooltip("当前费用")]
    public int NowCost;

    [Tooltip("各等级的名称、描述、特殊值与前置条件")]
    public List<NameLvInfo> NameLvInfoList = new List<NameLvInfo>();

    /// <summary>
    /// Cost of the next level: Cost_Base × (NowLv + 1), the same rule LvUpManager uses when it
    /// sets NowCost, so the shown price is the charged price.
    /// </summary>
    public int GetNowCost()
    {
        return Cost_Base * (NowLv + 1);
    }

    public string GetNowName()
    {
        NameLvInfo Info = Cmd_ReturnNowNameLvInfo();
        if (Info != null && string.IsNullOrEmpty(Info.Name) == false)
        {
            return Info.Name;
        }
        return Name;
    }

    public string GetNowDescribe()
    {
        NameLvInfo Info = Cmd_ReturnNowNameLvInfo();
        if (Info != null && string.IsNullOrEmpty(Info.Describe) == false)
        {
            return Info.Describe;
        }
        return Describe;
    }

    /// <summary>
    /// True when the next level needs a prerequisite upgrade that has not reached its level yet.
    /// The prerequisite is looked up in the store this item lives in.
    /// </summary>
    public bool PremiseLvUpInfoConfirm()
    {
        NameLvInfo Info = Cmd_ReturnNowNameLvInfo();
        if (Info == null || string.IsNullOrEmpty(Info.PremiseLvUpInfo))
        {
            return false;
        }

        LvUpInfo Premise = Cmd_ReturnPremiseLvUpInfo(Info.PremiseLvUpInfo);
        if (Premise == null)
        {
            // 找不到前置升级项时视为无前置条件
            Debug.LogError("没有找到前置升级项！请排查！升级项ID：" + ID + " 前置升级项ID：" + Info.PremiseLvUpInfo);
            return false;
        }

        return Premise.NowLv < Info.PremiseLvUpInfoLv;
    }

    // 当前等级对应的等级信息（描述下一次升级）
    private NameLvInfo Cmd_ReturnNowNameLvInfo()
    {
        if (NameLvInfoList == null)
        {
            return null;
        }
        return NameLvInfoList.Find(Info => Info.Lv == NowLv);
    }

    /// <summary>
    /// Finds the prerequisite in the store that holds this item: the ice-cream store (LvUpData) or
    /// the main game's (QuestData_Calculator).
    /// </summary>
    private LvUpInfo Cmd_ReturnPremiseLvUpInfo(string PremiseID)
    {
        if (LvUpData.Instance != null && LvUpData.Instance.LvUpInfoList.Contains(this))
        {
            return LvUpData.Instance.Cmd_ReturnCurrectLvUpInfo(PremiseID);
        }
        if (QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.LvUpInfoList != null && QuestData_Calculator.Instance.LvUpInfoList.Contains(this))
        {
            return QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(PremiseID);
        }
        return null;
    }
}
