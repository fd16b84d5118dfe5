using UnityEngine;

/// <summary>
/// 自动变化单元：烤台上的一个位置（一块肉饼）
/// One place on an EventUnit_AutoChange (one patty on the grill). State 0 empty, 1 changing
/// (cooking), 2 done (waiting to be taken, burning at the punish speed). ChangeEvent.Active is on
/// while the item is changing.
/// </summary>
[System.Serializable]
public class AutoChangeLogic
{
    [Tooltip("正在变化（烤制中）事件")]
    public EventInfoData ChangeEvent = new EventInfoData();
    [Tooltip("状态：0空 1变化中 2完成")]
    public int State;
    [Tooltip("当前状态的进度（0到1）")]
    public float Progress;
    [Tooltip("显示这个位置的图片")]
    public UnityEngine.UI.Image Art;
}
