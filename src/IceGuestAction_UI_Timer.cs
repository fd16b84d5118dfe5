/*
 * Shows a guest's remaining-stay bar and tip mark each frame from the owner's GuestPhase. In phase
 * 1 it fills and tints the bar when TopLineActive is set, and shows TipMark while TipStatus is 0.
 * In phase 6 it updates the bar but hides TipMark. Every other phase hides the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class IceGuestAction_UI_Timer : MonoBehaviour
{
    public IceGuestAction Owner;

    /// <summary>
    /// 滞留时间倒计时
    /// </summary>
    [Tooltip("倒计时元件")]
    public GameObject KeepTimeUnit;

    /// <summary>
    /// 滞留时间的标志
    /// </summary>
    [Tooltip("持续时间显示")]
    public Image KeepTime_Show;

    /// <summary>
    /// 基础颜色_红
    /// </summary>
    [Tooltip("标准颜色_红")]
    public Color BaseColor_R;

    /// <summary>
    /// 基础颜色_绿
    /// </summary>
    [Tooltip("标准颜色_绿")]
    public Color BaseColor_G;

    /// <summary>
    /// 小费阶段标记
    /// </summary>
    [Tooltip("小费阶段标志")]
    public Image TipMark;

    /// <summary>
    /// 进度条的动画机
    /// </summary>
    public Animator BarAni;

    private void Start()
    {
        if (Owner == null)
        {
            // An unassigned Owner falls back to the nearest IceGuestAction on this object or one
            // of its parents.
            Owner = GetComponentInParent<IceGuestAction>();
        }
    }

    private void Update()
    {
        switch (Owner.GuestPhase)
        {
            default:
                KeepTimeUnit.SetActive(false);
                break;
            case 1:
                if (Owner.TopLineActive)
                {
                    KeepTimeUnit.SetActive(true);
                    // Example: Timer 3 of KeepTime 10 gives a 0.3 fill and a colour 30% of the way
                    // from green to red. Color.Lerp clamps its factor to the range 0 to 1.
                    KeepTime_Show.fillAmount = Owner.Timer / Owner.KeepTime;
                    KeepTime_Show.color = Color.Lerp(BaseColor_G, BaseColor_R, (Owner.Timer / Owner.KeepTime));
                    if (Owner.TipStatus == 0)
                    {
                        TipMark.enabled = true;
                    }
                    else
                    {
                        TipMark.enabled = false;
                    }

                }
                else
                {
                    KeepTimeUnit.SetActive(false);
                }
                break;
            case 6:
                TipMark.enabled = false;
                // Unlike phase 1, an inactive top line does not hide the unit here, so the unit
                // keeps its previous visibility.
                if (Owner.TopLineActive)
                {
                    KeepTimeUnit.SetActive(true);
                    KeepTime_Show.fillAmount = Owner.Timer / Owner.KeepTime;
                    KeepTime_Show.color = Color.Lerp(BaseColor_G, BaseColor_R, (Owner.Timer / Owner.KeepTime));
                }
                
                break;
        }
    }
}
