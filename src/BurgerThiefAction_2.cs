/*
 * Thief variant that keeps the GuestPhase machine but uses its own positions and animations. It
 * appears at P1_StartPos, waits at P2_StayPos in phase 1 while the bar fills, then climbs away
 * with the burger from P3_StartPos. Here Cmd_BurgerThiefAction works during the wait rather than
 * the run: it frees the burger and ends the countdown at once. Phase 4 destroys the guest, and it
 * charges half the current income only if the guest still holds a burger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

//痞老板登场模组
public class BurgerThiefAction_2 : BurgerThiefAction
{
    [Tooltip("第一阶段：初始坐标")]
    public Vector2 P1_StartPos;
    [Tooltip("第一阶段：终点坐标")]
    public Vector2 P1_ReadyPos;
    [Tooltip("第一阶段：登场百分比")]
    public float Rate;

    [Tooltip("第二阶段：待机坐标")]
    public Vector2 P2_StayPos;

    [Tooltip("第二阶段：待机坐标")]
    public Vector2 P3_StartPos;
    [Tooltip("第二阶段：待机坐标")]
    public Vector2 P3_EndPos;

    // Start is called before the first frame update
    void Start()
    {
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry Track) {
            Cmd_AnimationFinish();
        };



        CDBar_Unit.SetActive(false);
        CurrectSpine.AnimationState.SetAnimation(0, "出现", true);
        // CurrectBurger must be assigned before Start, because its parent and lock are read here.
        // No skin is set in this variant.
        SpineUnit.anchoredPosition = P1_StartPos;
        OriginalParent = CurrectBurger.transform.parent;
        CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = true;

    }

    void Update()
    {
        switch (GuestPhase)
        {
            case 0:
                this.transform.position = CurrectBurger.transform.position;
                NowPos = GuestRect.anchoredPosition;
                break;

            case 1:
                CDBar_Unit.SetActive(true);
                HoldingTimer += Time.deltaTime;
                CDBar.fillAmount = HoldingTimer / HoldingTime;
                if (HoldingTimer >= HoldingTime)
                {
                    HoldingTimer = 0;
                    GuestPhase = 2;

                    CDBar_Unit.SetActive(false);
                    SpineUnit.anchoredPosition = P3_StartPos;


                    // The reference is null after the player's action, and then the climb goes
                    // ahead without a burger.
                    if (CurrectBurger != null)
                    {
                        CurrectBurger.transform.SetParent(BurgetGrid.transform);
                        CurrectBurger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    }

                    // This animation is one-shot, so its single completion moves phase 2 to 4.
                    CurrectSpine.AnimationState.SetAnimation(0, "爬升", false);
                }
                break;

            case 2:
                break;

            case 3:
                break;

            case 4:
                if (CurrectBurger != null)
                {
                    GameObject.Destroy(CurrectBurger);
                // With a current income of 40 this calls Cmd_GetIncome(-20). The charge is skipped
                // when the burger was taken back.
                QuestEventManager.Instance.Cmd_GetIncome(-QuestEventManager.Instance.QuestIncome_Now / 2);
                }
                GameObject.Destroy(this.gameObject);
                break;
        }
    }

    void OnDestroy()
    {
        if (Manager != null)
        {
            Manager.SPTypeList.Remove(GuestInfo.GuestType);
        }

    }

    /// <summary>
    /// Acts only during the wait. It unlocks the burger, drops the reference and sets the timer to
    /// HoldingTime, so the next Update passes the &gt;= test, switches to phase 2 and plays the
    /// climb without moving any burger.
    /// </summary>
    public override void Cmd_BurgerThiefAction()
    {
        if (GuestPhase == 1)
        {
            if (CurrectBurger != null)
            {      
                CurrectBurger.GetComponent<EventUnit_Inventory>().UnableUse = false;
            }

            CurrectBurger = null;


            HoldingTimer = HoldingTime;
        }
    }

    /// <summary>
    /// The one-shot "爬升" completes once, which moves phase 2 straight to 4; phase 4 is only ever
    /// reached from here.
    /// </summary>
    public override void Cmd_AnimationFinish()
    {
        switch (GuestPhase)
        {
            case 0:
                // The first pass of the appearance loop moves the guest to its waiting spot and
                // starts the idle loop, and phase 1 then starts the countdown.
                SpineUnit.anchoredPosition = P2_StayPos;
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                GlobalInventory.Instance.SpeakEffectPlayer.PlayOneShot(CurrectAudios_Begin[Random.Range(0, CurrectAudios_Begin.Count)]);
                GuestPhase = 1;
                break;

            case 2:
                GuestPhase = 4;
                break;

            case 3:
                GuestPhase = 4;
                break;


            case 9:
                GameObject.Destroy(this.gameObject);
                break;
        }


    }
}
