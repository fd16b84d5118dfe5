/*
 * Clicks a set of transport-out buttons automatically every frame once an upgrade level or the
 * gold player mode turns it on. Start looks up the upgrade by ID through QuestData_Calculator and
 * sets Active when its NowLv minus LvUpDelay is above zero. PlayerMode 1 with GoldMode_AutoActive
 * also sets Active. Update then reloads each usable idle button in CurrectButtonList by copying
 * ActiveCount into LeftCount. It does so only while every button of the PremiseAction components
 * is at zero, so components can be chained in order.
 */
using System;
using System.Numerics;
using UnityEngine;
//章鱼哥自动补货
public class LvUp_AutoAction : MonoBehaviour
{
    //每个升级项的效果各自书写，能够解决的问题就是：
    //失去升级效果时显示可用，因为能够进行瞬间操作
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("自动触发部分————————————————")]
    [Tooltip("对应的按钮列表")]
    public System.Collections.Generic.List<EventUnit_Transport_Out> CurrectButtonList;
    public bool Active;//总激活状态
    public UnityEngine.Vector2 IntervalTimeRange;
    public float IntervalTime;//间隔时间
    public float Timer;
    //---活动金币部分
    [Tooltip("金哥模式下，会自动启用。")]
    public bool GoldMode_AutoActive;

    public System.Collections.Generic.List<LvUp_AutoAction> PremiseAction;//先决条件，要点击这些才会执行

    private void Start()
    {
        IntervalTime = UnityEngine.Random.Range(IntervalTimeRange.x,IntervalTimeRange.y);
        //关联升级项
        if (QuestData_Calculator.Instance != null)
        {
            //这个升级项会在游戏开始就保持激活状态，当下单低于升级等级时，会失去效果
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            // An upgrade that is not found returns early, which also skips the gold mode check
            // below, so Active keeps its Inspector value.
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            // NowLv 3 with LvUpDelay 2 gives 1 and turns the component on; NowLv 2 gives 0 and
            // leaves Active untouched.
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            //不允许是负值
            if (value < 0)
            {
                value = 0;
            }
            if (value > 0)
            {
                Active = true;
            }
        }

        //检测模式
        if (GoldMode_AutoActive && QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.PlayerMode == 1)
        {
            Active = true;
        }

    }




    private void Update()
    {
        if (Active)
        {
            //先决条件，先点击前置按钮，才能启动后续按钮
            bool able = true;
            // Any button of a PremiseAction entry still counting down blocks all clicks this frame.
            // An empty PremiseAction list skips the check, so clicking is always allowed.
            foreach (LvUp_AutoAction premiseItem in PremiseAction)
            {
                foreach (EventUnit_Transport_Out button in premiseItem.CurrectButtonList)
                {
                    if (button.LeftCount > 0)
                    {
                        able = false;
                        break;
                    }
                }
            }
            if (able)
            {
                //检测当前哪些按钮符合点击条件
                foreach (EventUnit_Transport_Out button in CurrectButtonList)
                {
                    // A button is idle while LeftCount is at or below zero; reloading it with a
                    // positive ActiveCount makes later frames skip it while LeftCount stays above
                    // zero.
                    if (button.AbleUse && button.LeftCount <= 0)
                    {
                        //播放声音
                        if (button.CurrectSoundEffect != null)
                        {
                            // The sound plays through the shared player on
                            // GlobalInventory.Instance, so that instance must exist once any
                            // button is clicked.
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(button.CurrectSoundEffect);
                        }
                        button.LeftCount = button.ActiveCount;
                    }
                }
            }
        }
    }
}
