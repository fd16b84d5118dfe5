using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顾客的耐心条：队头的顾客等待时显示，随等待时间由绿变红
/// Countdown bar of a guest, shown in phase 1 at the head of the line: fill = Timer / KeepTime and
/// the colour blends from BaseColor_G to BaseColor_R as patience runs out.
/// </summary>
public class GuestAction_UI_Timer : MonoBehaviour
{
    [Tooltip("所属的顾客")]
    public GuestAction Owner;
    [Tooltip("倒计时元件")]
    public GameObject KeepTimeUnit;
    [Tooltip("持续时间显示")]
    public Image KeepTime_Show;
    [Tooltip("标准颜色_红")]
    public Color BaseColor_R = new Color(1, 0.2f, 0.2f, 1);
    [Tooltip("标准颜色_绿")]
    public Color BaseColor_G = new Color(0.2f, 1, 0.2f, 1);
    [Tooltip("进度条的动画机")]
    public Animator BarAni;

    private void Start()
    {
        if (Owner == null)
        {
            Owner = GetComponentInParent<GuestAction>();
        }
    }

    private void Update()
    {
        bool Show = Owner.GuestPhase == 1 && Owner.TopLineActive && !Owner.OrderComplete;
        if (KeepTimeUnit != null && KeepTimeUnit.activeSelf != Show)
        {
            KeepTimeUnit.SetActive(Show);
        }
        if (Show && KeepTime_Show != null)
        {
            float Rate = Owner.Timer / Mathf.Max(Owner.KeepTime, 0.01f);
            KeepTime_Show.fillAmount = Rate;
            KeepTime_Show.color = Color.Lerp(BaseColor_G, BaseColor_R, Rate);
        }
    }
}
