/*
 * Runs a guest skill while the guest waits at the front of its line (phase 1 with TopLineActive).
 * On entering that state it chooses a skill once. Type 0 adds a random order to the other front
 * guests, and type 1 refills transport units found on a named scene object. The skill fires when
 * Timer/KeepTime reaches ActiveTimeValue, which then rises by 0.3. After the 0.2 s SkillActive
 * window, the Spine completion event clears the flags, so the skill is chosen again. Moving to
 * phase 2 resets everything.
 */
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuestAction_SeaGod : MonoBehaviour
{
    #region 参考组件

    public GuestAction Action;


    [Tooltip("对应的Spine逻辑")]
    public GuestAction_Spine_SeaGod CurrectSpine;

    #endregion

    #region 设定值

    public float PrepareTimer;

    [Tooltip("技能的发动阈值")]
    public float ActiveTimeValue;

    public bool SkillPrepare;

    public int SkillType;

    public bool SkillReady;

    public float SkillActive;

    public GameObject SourceChargeUnit;

    public EventUnit_Transport_Out[] GodChargeList;

    #endregion

    void Start()
    {
        // With no QuestEventManager, Start returns before it subscribes to the Spine event or
        // fills GodChargeList.
        if (QuestEventManager.Instance == null) { return; }

        // The first trigger is at 30% of KeepTime. Each firing adds 0.3, giving thresholds of 0.3,
        // 0.6 and 0.9.
        ActiveTimeValue = 0.3f;

        #region 组件初始化

        SkillPrepare = false;
        SkillActive = 0f;

        SkillType = -1;

        #endregion

        // Every completed animation on the Spine track runs this check, which ends a skill cycle
        // once its conditions hold.
        CurrectSpine.CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };

        Cmd_ChargeSource_Prepare();
    }

    void Update()
    {
        // While in phase 1 but not at the front, time builds up in PrepareTimer. Past 0.5 s, the
        // first guest of the line at StayPoint, which can be a different guest, gets HideOrder set
        // and phase 2, and the timer restarts.
        if(Action.GuestPhase == 1 && Action.TopLineActive == false)
        {
            PrepareTimer += Time.deltaTime;

            if(PrepareTimer > 0.5f)
            {
                PrepareTimer = 0f;

                Action.Manager.GuestLineList[Action.StayPoint].GuestList[0].HideOrder = true;
                Action.Manager.GuestLineList[Action.StayPoint].GuestList[0].GuestPhase = 2;
            }
        }

        if (Action.GuestPhase == 1 && Action.TopLineActive == true)
        {
            if (SkillPrepare == false)
            {
                // Counts this guest's own line as 1. Each other line numbered above 1 (LineCount is
                // the line's number) adds 1.
                int LineCount = 1;

                foreach(var c in Action.Manager.GuestLineList)
                {
                    if(c.LineCount > 1 && c.GuestList.Contains(Action) == false)
                    {
                        LineCount += 1;
                    }
                }

                // This is the same as LineCount == 1. With no such other line the skill is 0
                // (extra orders), otherwise 1 (refill).
                if (LineCount > 0 && LineCount < 2)
                {
                    SkillType = 0;

                    CurrectSpine.Cmd_SkillAnimationActive(0);
                }
                else
                {
                    SkillType = 1;

                    CurrectSpine.Cmd_SkillAnimationActive(2);
                }

                SkillPrepare = true;
            }

            // Example: with KeepTime 10 and Timer 3, 3/10 = 0.3 ≥ 0.3, so the skill fires and the
            // next threshold becomes 0.6. SkillReady blocks further firing until
            // Cmd_ChangeHoldingAnimation clears it.
            if (SkillPrepare == true && SkillReady == false && (Action.Timer / Action.KeepTime) >= ActiveTimeValue)
            {
                ActiveTimeValue += 0.3f;

                // For 0.2 s after firing, this stops Cmd_ChangeHoldingAnimation from clearing the
                // flags, so an earlier animation that completes during that window does not end
                // the cycle.
                SkillActive = 0.2f;

                switch (SkillType)
                {
                    case 0:
                        CurrectSpine.Cmd_SkillAnimationActive(1);

                        Cmd_GetNewGodOrder();
                        break;

                    case 1:
                        CurrectSpine.Cmd_SkillAnimationActive(3);

                        Cmd_ChargeSource();
                        break;
                }
                
                SkillReady = true;
            }

            if(SkillActive > 0f)
            {
                SkillActive -= Time.deltaTime;
            }
        }

        // Leaving for phase 2 restores the start-up values and looks up the charge object again.
        if(Action.GuestPhase == 2 && SkillPrepare == true)
        {
            #region 组件初始化

            ActiveTimeValue = 0.3f;

            SkillPrepare = false;
            SkillActive = 0f;

            SkillType = -1;

            #endregion

            Cmd_ChargeSource_Prepare();
        }
    }

    #region 状态机_动画切换

    public void Cmd_ChangeHoldingAnimation()
    {
        // The flags clear only when an animation completes after the skill has fired and
        // SkillActive has run out. The next Update then chooses a skill again.
        if (SkillPrepare == true && SkillReady == true && SkillActive <= 0f)
        {
            SkillReady = false;
            SkillPrepare = false;
        }
    }
    #endregion

    #region 功能

    public void Cmd_GetNewGodOrder()
    {
        foreach(var c in PlayerDataManager.Instance.GuestList)
        {
            var guest = c.GetComponent<GuestAction>();

            // Only other guests that are at a line front and in phase 1 receive an order. When
            // OrderManager returns null, nothing is added to that guest.
            if(guest != Action && guest.TopLineActive == true && guest.GuestPhase == 1)
            {
                var result = OrderManager.Instance.Cmd_GetRandomOrderInfo();

                if (result != null)
                {
                    result.SeaGod = true;

                    guest.GuestOrder.Info.Add(result);

                    guest.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                }
            }
        }
    }

    public void Cmd_ChargeSource_Prepare()
    {
        // Only an active object with this exact name is found. The transport units are read from
        // that object's components.
        SourceChargeUnit = GameObject.Find("海神补充组件");

        GodChargeList = SourceChargeUnit.GetComponents<EventUnit_Transport_Out>();
    }

    public void Cmd_ChargeSource()
    {
        foreach (var c in GodChargeList)
        {
            // Only usable units that are used up (LeftCount 0 or less) are refilled, by adding
            // ActiveCount. For example, LeftCount 0 with ActiveCount 3 becomes 3.
            if(c.AbleUse == true && c.LeftCount <= 0)
            {
                if(c.CurrectSoundEffect != null)
                {
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(c.CurrectSoundEffect);
                }

                c.LeftCount += c.ActiveCount;
            }
        }
    }
    #endregion
}
