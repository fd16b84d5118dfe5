using System;
using UnityEngine;

/// <summary>
/// What one level step of an upgrade says and needs. The entry with Lv equal to the upgrade's
/// NowLv describes the next purchase (from Lv to Lv+1).
/// </summary>
[Serializable]
public class NameLvInfo
{
    [Tooltip("对应的当前等级")]
    public int Lv;
    [Tooltip("此等级显示的名称，留空则用升级项的名称")]
    public string Name;
    [Tooltip("此等级显示的描述，留空则用升级项的描述")]
    public string Describe;
    [Tooltip("特殊费用值，不为0时替换此等级的升级费用（关卡地图的升级规则）")]
    public int SpecialValue;
    [Tooltip("前置升级项ID，留空则无前置条件")]
    public string PremiseLvUpInfo;
    [Tooltip("前置升级项需要达到的等级")]
    public int PremiseLvUpInfoLv;
}
