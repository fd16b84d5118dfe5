using UnityEngine;

/// <summary>
/// A named flag shared through EventCenter: whoever raises it sets Active, whoever reacts to it
/// reads Active and clears it. Held by reference, so every holder sees the same flag.
/// </summary>
[System.Serializable]
public class EventInfoData
{
    [Tooltip("事件ID")]
    public string EventID;
    [Tooltip("事件是否处于激活状态")]
    public bool Active;
}
