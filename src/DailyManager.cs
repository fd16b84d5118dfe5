using UnityEngine;

/// <summary>
/// 日历：当前是第几天
/// The day counter. The day is kept across scene loads (a new DailyManager starts from the day the
/// last one reached); DailyUpdate moves it on.
/// </summary>
public class DailyManager : MonoBehaviour
{
    public static DailyManager Instance;

    [Tooltip("当前天数")]
    public int NowDaily = 1;

    // 跨场景记录的天数，0表示还没有记录
    private static int SaveDaily;

    private void Awake()
    {
        // 单例模式管理
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        if (SaveDaily > 0)
        {
            NowDaily = SaveDaily;
        }
        SaveDaily = NowDaily;
    }

    /// <summary>
    /// 过去若干天
    /// </summary>
    public void DailyUpdate(int Days)
    {
        NowDaily += Days;
        SaveDaily = NowDaily;
    }
}
