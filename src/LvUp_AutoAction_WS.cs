/*
 * Turns on automatic pressing of transport buttons when an upgrade level minus LvUpDelay is above
 * zero, or when gold mode applies with cooker type 1. Start and Cmd_RefreshLvUpInfo read the
 * upgrade entry only while a WorkShop_Manager instance exists, and they only ever set Active to
 * true. On each active frame, Update first checks the prerequisite helpers' buttons. If none of
 * them is counting down, it re-arms every usable, idle button in its own list.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// 等级提升后，可以开始自动启用某东海滴东西
/// </summary>
public class LvUp_AutoAction_WS : LvUpUnit
{
    #region 外部参数
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("自动触发部分————————————————")]
    [Tooltip("对应的按钮列表")]
    public List<EventUnit_Transport_Out> CurrectButtonList;

    public bool Active;

    public Vector2 IntervalTimeRange;
    public float IntervalTime;
    public float Timer;

    [Tooltip("金哥模式下，会自动启用。")]
    public bool GoldMode_AutoActive;

    /// <summary>
    /// While any button of these helpers counts down, none is pressed. With this list empty, every
    /// idle and usable button is pressed on each frame the helper is active.
    /// </summary>
    public List<LvUp_AutoAction_WS> PremiseAction;
    #endregion

    private void Start()
    {
        IntervalTime = Random.Range(IntervalTimeRange.x, IntervalTimeRange.y);
        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            // A missing upgrade entry returns here, before the gold-mode check below, so in that
            // case Start cannot set Active through gold mode.
            if(CurrectLvUpInfo == null)
            {
                return;
            }

            //计算减去延迟后的等级 
            int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (finalLv < 0)
                finalLv = 0;
            // Only a positive level enables the helper: NowLv 3 with LvUpDelay 2 gives 1 and
            // activates it, while NowLv 2 gives 0 and leaves Active as it was.
            if (finalLv > 0)
                Active = true;
        }

        if (GoldMode_AutoActive && WorkShop_Manager.Instance != null && WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            Active = true;
        }
    }

    private void Update()
    {
        if (Active)
        {
            bool PremiseAble = true;
            foreach (var autoAction in PremiseAction)
            {
                foreach (var button in autoAction.CurrectButtonList)
                {
                    // One counting-down button in any prerequisite helper blocks this frame; the
                    // break leaves only the inner loop, but PremiseAble stays false.
                    if (button.LeftCount > 0)
                    {
                        PremiseAble = false;
                        break;
                    }
                }
            }

            if (PremiseAble)
            {
                foreach (var button in CurrectButtonList)
                {
                    if (button.AbleUse && button.LeftCount <= 0)
                    {                   
                        if (button.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(button.CurrectSoundEffect);
                        }

                        // Setting LeftCount to ActiveCount presses the button; while LeftCount
                        // stays above zero, this loop skips the button and any helper that lists
                        // this one in PremiseAction holds back.
                        button.LeftCount = button.ActiveCount;                  
                    }
                      
                }
            }
        }
    }

    /// <summary>
    /// Repeats Start's level and gold-mode checks without redrawing IntervalTime; nothing here
    /// clears Active, so a lower level does not stop the helper.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算减去延迟后的等级
            int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (finalLv < 0)
                finalLv = 0;
            if (finalLv > 0)
                Active = true;
        }

        if (GoldMode_AutoActive && WorkShop_Manager.Instance != null && WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            Active = true;
        }
    }
}
