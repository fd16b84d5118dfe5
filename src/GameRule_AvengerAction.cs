/*
 * Runs the angry customer's queue-jumping. At spawn, Cmd_StartStatusConfirm picks how many punches
 * this guest gets for the current quest and player mode, and builds its burger order. Each frame
 * while it waits at the head of its line, Update compares its patience fraction with a rising
 * threshold. Once that threshold is passed, the guest moves to the head of a random neighbouring
 * line and knocks that line's head guest out. The punch visuals go to GuestAction_Spine_Avenger,
 * and HitGuest tracks the victim until it is sent away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Linq;
using System;
using Spine.Unity;

public class GuestAction_Avenger : MonoBehaviour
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
        int NowQuestCount = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;

        List<HitChanceValue> NowSelectChance;
        int NowBurgerOrderGrowValue;

        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            NowSelectChance = AttackChance_Type00;
            NowBurgerOrderGrowValue = BurgerOrderGrowValue_Type00;
        }
        else
        {
            NowSelectChance = AttackChance_Type01;
            NowBurgerOrderGrowValue = BurgerOrderGrowValue_Type01;
        }

        foreach(HitChanceValue TChance in NowSelectChance)
        {
            // Ranges include both ends and the loop never stops early, so with overlapping ranges
            // the last match wins. If nothing matches, HitChance keeps its previous value.
            if(TChance.QuestRange.x <= NowQuestCount && TChance.QuestRange.y >= NowQuestCount)
            {
                HitChance = TChance.HitChance;
            }
        }

        // Spreads punches evenly over 95% of the wait. With HitChance 3, TimerValue is about
        // 0.317, so punches fall due at 0.317, 0.633 and 0.95. With HitChance 0 the float division
        // gives infinity and no punch ever falls due.
        TimerValue = HitTimer = 0.95f / HitChance;
        // The Spine script turns angry at half the first threshold (about 0.158 for three
        // punches), so the anger always shows before the first punch.
        CurrectSpine.AngryValue = TimerValue / 2f;
        int UnlockQuest = 0;
        // If this guest type is not listed, UnlockQuest stays 0 and the order grows from quest 0.
        foreach(GuestTypeInfo Data in QuestData_Calculator.Instance.AllGuestInfo)
        {
            if(Data.GuestID == CurrectAction.CurrectGuestInfo.GuestType)
            {
                UnlockQuest = Data.UnlockQuest;
                break;
            }
        }

        int MaxOrderCountConfirm_Max = 8;
        if(QuestData_Calculator.Instance.PlayerMode != 1)
        {
            MaxOrderCountConfirm_Max = 8;
        }
        else
        {
            MaxOrderCountConfirm_Max = 6;
        }

        // Four burgers, plus one every NowBurgerOrderGrowValue quests past the unlock quest. Quest
        // 20, unlock 10 and step 4 give 4 + 10/4 = 6. The step must be non-zero or the integer
        // division throws. Before the unlock quest the quotient is negative: (5 - 10)/4 = -1 gives
        // 3.
        int MaxOrderCount = 4 + ((NowQuestCount - UnlockQuest) / NowBurgerOrderGrowValue);
        if (MaxOrderCount > MaxOrderCountConfirm_Max)
        {
            MaxOrderCount = MaxOrderCountConfirm_Max;
        }
        CurrectAction.MaxOrderCount = MaxOrderCount;
        CurrectAction.GuestOrder = OrderManager.Instance.Cmd_BurgerOrder(MaxOrderCount);
        CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
    }

    private void Update()
    {
        if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive)
        {
            if (CurrectAction.Timer / CurrectAction.KeepTime > HitTimer)
            {
                // StayPoint serves as this guest's line number and is matched against each
                // GuestLine's LineCount.
                int NowLineCountConfirm = CurrectAction.StayPoint;
                List<int> CanHitLine = new List<int>();
                // A neighbouring line (LineCount one above or below) qualifies only if its head
                // guest is also waiting. The break adds each such line once.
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

                // With no qualifying neighbour, HitTimer is not advanced, so the search repeats
                // every frame until a target appears.
                if (CanHitLine.Count > 0)
                {
                    int FinalHitLine = CanHitLine[UnityEngine.Random.Range(0, CanHitLine.Count)];

                    foreach (GuestLine ListLine in PlayerDataManager.Instance.GuestLineList)
                    {
                        if (ListLine.LineCount == NowLineCountConfirm)
                        {
                            ListLine.GuestList.Remove(CurrectAction);
                        }
                        if (ListLine.LineCount == FinalHitLine)
                        {
                            foreach (GuestAction ListGuest in ListLine.GuestList)
                            {
                                if (ListGuest.TopLineActive == true && ListGuest.GuestPhase == 1)
                                {
                                    // Inserting at index 0 makes this guest the new head. The
                                    // break below is also required, because the inner foreach
                                    // walks this same list and would throw on its next step.
                                    ListLine.GuestList.Insert(0, CurrectAction);
                                    // Takes the victim's slot and destination. MoveDis is kept
                                    // positive even when the start and destination points
                                    // coincide.
                                    CurrectAction.StayPoint = ListGuest.StayPoint;
                                    CurrectAction.StartPoint = CurrectAction.GuestRect.anchoredPosition;
                                    CurrectAction.followPosition = ListGuest.followPosition;
                                    CurrectAction.MoveDis = Vector2.Distance(CurrectAction.StartPoint, CurrectAction.followPosition);
                                    if (CurrectAction.MoveDis <= 0)
                                    {
                                        CurrectAction.MoveDis = 0.1f;
                                    }
                                    HitGuest = ListGuest;
                                    HitGuest.SpecialAnimator.Play("通用动画_弹跳");

                                    HitGuest.GetComponentInChildren<SkeletonGraphic>().PhysicsPositionInheritanceFactor = new Vector2(2, 2);
                                    // Drawn after its UI siblings, so it renders over the guest it
                                    // punches.
                                    this.gameObject.transform.SetAsLastSibling();
                                    // A higher line number puts the victim on the other side. The
                                    // effect is then mirrored and the punch uses variant 6;
                                    // otherwise it uses variant 4.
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

                                    // In phase 0 the Spine script skips its handling while angry.
                                    // The angry walk and the stored speed come back when the punch
                                    // animation completes.
                                    CurrectAction.GuestPhase = 0;
                                    break;
                                }
                            }
                        }
                    }

                    CurrectAction.Manager.Cmd_TopLineConfirm();
                    HitTimer += TimerValue;
                }
                
            }
        }
        

        if(HitGuest != null)
        {
            // The victim leaves once its bounce passes 90% of its length: order hidden, speed six
            // times higher, phase 2.
            if(HitGuest.SpecialAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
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
        // A guest dropped from the global guest list is forced into phase 2 with a positive speed,
        // so it cannot stall in place.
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


[Serializable]
public class HitChanceValue
{
    /// <summary>
    /// Inclusive quest-number range, with x as the lower bound and y as the upper.
    /// </summary>
    [Tooltip("关卡范围")]
    public Vector2 QuestRange;
    [Tooltip("攻击触发次数")]
    public int HitChance;
}
