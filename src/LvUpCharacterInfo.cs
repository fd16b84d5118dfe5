using System;
using UnityEngine;

/// <summary>
/// Experience of one character; upgrades of the same Type add their cost to it.
/// </summary>
[Serializable]
public class LvUpCharacterInfo
{
    [Tooltip("角色类型（与升级项的类型对应）")]
    public string Type;
    [Tooltip("当前经验")]
    public int NowExp;
}
