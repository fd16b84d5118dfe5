using UnityEngine;

/// <summary>
/// 前提事件：在Inspector里填写事件ID，运行时通过EventCenter取到对应的共享事件
/// A condition set in the Inspector by event ID. Cmd_LoadEvent resolves PremiseEvent from
/// EventCenter; callers then read PremiseEvent.Active (and compare it with PremiseEventStatus).
/// </summary>
[System.Serializable]
public class PremiseEventInfo
{
    [Tooltip("前提事件ID")]
    public string PremiseEventID;
    [Tooltip("前提事件需要的状态")]
    public bool PremiseEventStatus;
    [Tooltip("前提事件（运行时获取）")]
    public EventInfoData PremiseEvent;

    /// <summary>
    /// 从事件中心获取前提事件
    /// </summary>
    public void Cmd_LoadEvent()
    {
        if (EventCenter.Instance != null)
        {
            PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(PremiseEventID);
        }
    }
}
