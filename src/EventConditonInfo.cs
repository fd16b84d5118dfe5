using UnityEngine;

/// <summary>
/// 事件条件信息。Holds the nested name EventConditonInfo.PremiseEventInfo, which is the top-level
/// PremiseEventInfo under a second name: both spellings used in the scripts reach the same class.
/// </summary>
public class EventConditonInfo
{
    /// <summary>
    /// 前提事件（与顶层PremiseEventInfo相同）
    /// </summary>
    [System.Serializable]
    public class PremiseEventInfo : global::PremiseEventInfo
    {
    }
}
