/*
 * Workshop variant of the angry queue-jumping guest. Its punch count comes straight from the
 * inspector value HitChance_Set, and its order size is fixed rather than grown per quest. The cap
 * on the order size depends on WorkShop_Manager's selected cooker type. Each frame it waits at the
 * head of its line for a rising patience threshold, then takes over a neighbouring line's head
 * slot and knocks out that guest. It hands the visuals to GuestAction_Spine_Avenger and tracks the
 * victim until it is sent away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Linq;
using System;
using Spine.Unity;

public class GuestAction_Avenger_WS : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction CurrectAction;
    [Tooltip("角色的动画逻辑")]
    public GuestAction_Spine_Avenger CurrectSpine;
    public GameObject HitEffect_Prefab;

    [Header("海绵宝宝模式：技能相关数值——————————")]
    [Tooltip("海绵宝宝模式下的攻击次数区间")]
    public List<HitChanceValue> AttackChance_Type00;
    [Tooltip("海绵宝宝模式下，每多少关增加一个汉堡需求")]
    public int BurgerOrderGrowValue_Type00;


    [Header("金哥模式：技能相关数值————————————")]
    [Tooltip("金哥模式下的攻击次数区间")]
    public List<HitChanceValue> AttackChance_Type01;
    [Tooltip("金哥模式下，每多少关增加一个汉堡需求")]
    public int BurgerOrderGrowValue_Type01;

    [Tooltip("临时变量，用于设置复仇者的攻击次数")]
    public int HitChance_Set;

    [Tooltip("攻击次数")]
    [HideInInspector]public int HitChance;
    [Tooltip("下次触发攻击的阈值")]
    [HideInInspector] public float HitTimer;
    [Tooltip("每次触发攻击后增加的值")]
    [HideInInspector] public float TimerValue;
    [Tooltip("命中的客人")]
    [HideInInspector]public GuestAction HitGuest;
    public float NowDis;

    private void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            return;
        }
        Cmd_StartStatusConfirm();
    }

    public void Cmd_StartStatusConfirm()
    {
        HitChance = HitChance_Set;
        // Even spacing over 95% of the wait: HitChance_Set 2 gives TimerValue 0.475, so punches
        // fall due at fractions 0.475 and 0.95.
        TimerValue = HitTimer = 0.95f / HitChance;
        // Anger shows at half the first threshold, 0.2375 in the two-punch case, ahead of any
        // punch.
        CurrectSpine.AngryValue = TimerValue / 2f;

        foreach (GuestTypeInfo Data in QuestData_Calculator.Instance.AllGuestInfo)
        {
            if (Data.GuestID == CurrectAction.CurrectGuestInfo.GuestType)
            {
                int UnlockQuest = Data.UnlockQuest;
                break;
            }
        }

        int MaxOrderCountConfirm_Max = 8;
        // The order is 8 burgers, or 6 when cooker type 1 is selected.
        if (WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            MaxOrderCountConfirm_Max = 8;
        }
        else
        {
            MaxOrderCountConfirm_Max = 6;
        }

        int MaxOrderCount = 8;
        if (MaxOrderCount > MaxOrderCountConfirm_Max)
        {
            MaxOrderCount = MaxOrderCountConfirm_Max;
        }
        CurrectAction.MaxOrderCount = MaxOrderCount;
        // GuestOrder must be set before the order UI is asked to show it.
        CurrectAction.GuestOrder = OrderManager.Instance.Cmd_BurgerOrder(MaxOrderCount);
        CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
    }

    private void Update()
    {
        // Only a guest waiting (phase 1) at the head of its line can punch.
        if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive)
        {
            if (CurrectAction.Timer / CurrectAction.KeepTime > HitTimer)
            {
                int NowLineCountConfirm = CurrectAction.StayPoint;
                List<int> CanHitLine = new List<int>();
                // Gathers neighbouring lines, LineCount one above or below this guest's StayPoint,
                // whose head guest is also waiting; each line is added once.
                foreach (GuestLine ListLine in PlayerDataManager.Instance.GuestLineList)
                {
                    if(ListLine.LineCount== NowLineCountConfirm + 1 || ListLine.LineCount == NowLineCountConfirm - 1)
                    {
                        foreach(GuestAction ListGuest in ListLine.GuestList)
                        {
                            if(ListGuest.TopLineActive == true && ListGuest.GuestPhase == 1)
                            {
                                CanHitLine.Add(ListLine.LineCount);
                                break;
                            }
                        }
                    }
                }

                // If no neighbour qualifies, the threshold stays put and the search runs again
                // next frame.
                if (CanHitLine.Count > 0)
                {
                    int FinalHitLine = CanHitLine[UnityEngine.Random.Range(0, CanHitLine.Count)];

                    foreach (GuestLine ListLine in PlayerDataManager.Instance.GuestLineList)
                    {
                        if (ListLine.LineCount == NowLineCountConfirm)
                        {
                            // Leaving the current line first keeps this guest in only one line
                            // list.
                            ListLine.GuestList.Remove(CurrectAction);
                        }
                        if (ListLine.LineCount == FinalHitLine)
                        {
                            foreach (GuestAction ListGuest in ListLine.GuestList)
                            {
                                if (ListGuest.TopLineActive == true && ListGuest.GuestPhase == 1)
                                {
                                    // The guest becomes the head of the target line. The following
                                    // break is needed because the enclosing foreach iterates this
                                    // same list, and continuing after Insert would throw.
                                    ListLine.GuestList.Insert(0, CurrectAction);
                                    CurrectAction.StayPoint = ListGuest.StayPoint;
                                    CurrectAction.StartPoint = CurrectAction.GuestRect.anchoredPosition;
                                    CurrectAction.followPosition = ListGuest.followPosition;
                                    // MoveDis is the straight-line distance to the victim's slot,
                                    // raised to 0.1 when it is zero.
                                    CurrectAction.MoveDis = Vector2.Distance(CurrectAction.StartPoint, CurrectAction.followPosition);
                                    if (CurrectAction.MoveDis <= 0)
                                    {
                                        CurrectAction.MoveDis = 0.1f;
                                    }
                                    HitGuest = ListGuest;
                                    HitGuest.SpecialAnimator.Play("通用动画_弹跳");

                                    HitGuest.GetComponentInChildren<SkeletonGraphic>().PhysicsPositionInheritanceFactor = new Vector2(2, 2);
                                    this.gameObject.transform.SetAsLastSibling();
                                    // A victim in a higher-numbered line gets a mirrored effect
                                    // and punch variant 6; a lower line gets variant 4.
                                    if (ListLine.LineCount > NowLineCountConfirm)
                                    {
                                        GameObject NewHit = Instantiate(HitEffect_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                                        NewHit.transform.eulerAngles = new Vector3(0, 180, 0);
                                        NewHit.transform.position = HitGuest.transform.position;
                                        CurrectSpine.Cmd_HitSideGuest(6);
                                    }
                                    else
                                    {
                                        GameObject NewHit = Instantiate(HitEffect_Prefab, AnimationRangeInfo.Animation_Grid.transform);
                                        NewHit.transform.position = HitGuest.transform.position;
                                        CurrectSpine.Cmd_HitSideGuest(4);
                                    }

                                    CurrectAction.GuestPhase = 0;
                                    break;
                                }
                            }
                        }
                    }

                    CurrectAction.Manager.Cmd_TopLineConfirm();
                    // Only a completed punch moves the threshold on to the next multiple of
                    // TimerValue.
                    HitTimer += TimerValue;
                }
                
            }
        }
        

        if(HitGuest != null)
        {
            // Once the victim's bounce is 90% done, its order is hidden, its speed is multiplied
            // by six and it enters phase 2. HitGuest is then cleared so this runs once per punch.
            // The state is checked too: in the frame of the punch the animator is still in the old one.
            if(HitGuest.SpecialAnimator.GetCurrentAnimatorStateInfo(0).IsName("通用动画_弹跳") && HitGuest.SpecialAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
            {
                HitGuest.HideOrder = true;
                HitGuest.MoveSpeedRate *= 6;
                HitGuest.GuestPhase = 2;
                HitGuest  = null;
            }
        }

        Cmd_OutLineConfirm();
    }

    public void Cmd_OutLineConfirm()
    {
        if (QuestEventManager.Instance == null)
        {
            return;
        }
        // Called every frame. A guest no longer in the global guest list is pushed into phase 2
        // with a positive speed.
        if (!PlayerDataManager.Instance.GuestList.Contains(this.gameObject))
        {
            if (CurrectAction.GuestPhase != 2)
                CurrectAction.GuestPhase = 2;
            if (CurrectAction.MoveSpeedRate <= 0)
            {
                CurrectAction.MoveSpeedRate = 1;
            }
        }
    }


    Vector2 NowPos = new Vector2(0, 0);
    int ConfirmCount = 5;
}
