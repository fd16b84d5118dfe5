using System;
using UnityEngine;

/// <summary>
/// One owned skin and the skill it gives (element of LootManager.SkinList).
/// </summary>
[Serializable]
public class SkinInfo
{
    [Tooltip("所属角色（顾客类型）")]
    public int CurrectCharacter;
    [Tooltip("皮肤ID")]
    public string SkinID;
    [Tooltip("皮肤技能ID")]
    public int SkinSkillID;
    [Tooltip("皮肤等级")]
    public int Lv;
}
