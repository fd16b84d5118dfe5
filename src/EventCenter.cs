using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 事件中心：按ID登记的共享事件，以及"状态改变"广播
/// Scene singleton holding the named events ("未给齐", "生成废品", premise events, ...). An ID asked
/// for the first time is registered then, so every caller of the same ID shares one EventInfoData.
/// ChangeEvent is invoked after a station's usability changes.
/// </summary>
public class EventCenter : MonoBehaviour
{
    public static EventCenter Instance;

    [Tooltip("状态改变事件（仓库可用状态等变化时广播）")]
    public UnityEvent ChangeEvent = new UnityEvent();
    [Tooltip("已登记的事件列表")]
    public List<EventInfoData> EventList = new List<EventInfoData>();

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// 返回对应ID的事件，没有则登记一个新的（未激活）
    /// </summary>
    public EventInfoData Cmd_ReturnCurrectEvent(string EventID)
    {
        foreach (EventInfoData Info in EventList)
        {
            if (Info.EventID == EventID)
            {
                return Info;
            }
        }
        EventInfoData NewInfo = new EventInfoData { EventID = EventID, Active = false };
        EventList.Add(NewInfo);
        return NewInfo;
    }
}
