using System;
using UnityEngine;

/// <summary>
/// Saved level of one upgrade, matched back by IDNum on load.
/// </summary>
[Serializable]
public class LvUpSave
{
    [Tooltip("升级项数字ID")]
    public int IDNum;
    [Tooltip("当前等级")]
    public int NowLv;
}
