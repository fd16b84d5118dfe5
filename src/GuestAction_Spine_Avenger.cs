/*
 * Drives the angry customer's Spine animations and facing from its GuestAction phase. Update flips
 * the guest into angry mode once its patience fraction passes AngryValue, and replays a state
 * animation only when GuestPhase changes. Cmd_HitSideGuest freezes the guest and plays the punch.
 * Cmd_ChangeHoldingAnimation, fired by every Spine Complete event, restores the walk speed after a
 * punch, varies idle loops and advances phases whose one-shot animation has ended.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System;
using Spine.Unity;

public class GuestAction_Spine_Avenger : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;
    [Tooltip("愤怒模式")]
    public bool BeAngry;
    [Tooltip("正确的移动速度")]
    public float CurrectMoveSpeed;

    /// <summary>
    /// Patience fraction at which the guest turns angry; written by the avenger action script.
    /// </summary>
    public float AngryValue;
    public float HitTimer;
    public GameObject HitEffect_Prefab;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        // Stored before any punch can set the speed to zero.
        CurrectMoveSpeed = Action.MoveSpeedRate;
        // -1 differs from every handled phase, so the first Update always applies the current
        // phase's animation.
        ActionPhace_LocalSave = -1;
        // Spine raises Complete at the end of each loop of a looping animation as well as after
        // one-shot animations. Holding animations are therefore re-chosen regularly.
        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
        
    }

    // Update is called once per frame
    void Update()
    {
        if (QuestEventManager.Instance==null)
        {
            return;
        }

        if (Action.GuestPhase == 1)
        {
            // One-time switch into angry mode: SkillMode is set and the non-looping transform
            // animation plays. Its completion in phase 1 leads to the angry loop.
            if (Action.Timer / Action.KeepTime > AngryValue)
            {
                if (!KeepTime_OverHalf)
                {
                    KeepTime_OverHalf = true;
                    Action.SkillMode = true;
                    BeAngry = true;
                    CurrectSpine.AnimationState.SetAnimation(0, "变身", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                }
            }

            

        }

        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                case 0:
                    // While angry, phase 0 follows a punch. The punch animation is left playing
                    // and Cmd_ChangeHoldingAnimation starts the angry walk when it ends.
                    if (BeAngry)
                    {
                        break;
                    }
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    // Mirrors the art when the destination has a larger x than the start.
                    if (Action.StartPoint.x < Action.followPosition.x)
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 1:
                    // Speed left at zero, for example by a punch, would stop the guest from
                    // walking later, so it is reset to 1.
                    if(Action.MoveSpeedRate == 0)
                    {
                        Action.MoveSpeedRate = 1;
                    }
                    if (!BeAngry)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "愤怒阶段", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case 2:
                    if (Action.MoveSpeedRate == 0)
                    {
                        Action.MoveSpeedRate = 1;
                    }
                    if (!BeAngry)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        // Multiplies the current speed, so an angry guest leaves one and a half
                        // times faster each time it enters phase 2.
                        Action.MoveSpeedRate *= 1.5f;
                        CurrectSpine.AnimationState.SetAnimation(0, "移动生气", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    break;
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 3002:
                    // One-shot animation; its completion moves the phase from 3002 to 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3012:
                    // One-shot idle plus a bounce; its completion moves the phase from -3012 to
                    // -3013.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }
    }

    public void Cmd_HitSideGuest(int HitWay)
    {
        // Both variants zero the speed and shake the scene; variant 6 also mirrors the art and
        // sets HitTimer to 1. Any other value does nothing.
        switch (HitWay)
        {
            case 4:
                Action.MoveSpeedRate = 0;
                CurrectSpine.AnimationState.SetAnimation(0, "拳击", false);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
                break;
            case 6:
                Action.MoveSpeedRate = 0;
                CurrectSpine.AnimationState.SetAnimation(0, "拳击", false);
                ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                HitTimer = 1;
                UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
                break;
        }
    }

    /// <summary>
    /// 动画播放完成之后
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case 0:
                if (BeAngry)
                {
                    // Both branches restore the stored speed and play the angry walk. They differ
                    // only in facing: unmirrored when the destination has a smaller x than the
                    // start, mirrored otherwise.
                    if(Action.StartPoint.x > Action.followPosition.x)
                    {
                        Action.MoveSpeedRate = CurrectMoveSpeed;
                        CurrectSpine.AnimationState.SetAnimation(0, "移动生气", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        Action.MoveSpeedRate = CurrectMoveSpeed;
                        CurrectSpine.AnimationState.SetAnimation(0, "移动生气", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    break;
                }
                break;
            case 1:
                if (!BeAngry)
                {
                    // Random.Range(0, 100) yields 0 to 99, so the looping idle is chosen 80% of
                    // the time. The one-shot alternative idle completes and triggers another roll.
                    if(UnityEngine.Random.Range(0, 100) < 80)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机2", false);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    
                }
                else
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "愤怒阶段", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                }
                break;
            case 3002:
                Action.GuestPhase = 3003;
                break;
            case -3012:
                Action.GuestPhase = -3013;
                break;
        }
    }
}
