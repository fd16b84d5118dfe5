/*
 * Sets this guest's Spine skin, animation and facing from its GuestAction phase. Start picks a
 * SelectSpineName from the entries matching the guest type, applies the "泡芙普通" skin, stores the
 * skeleton's animation names and hooks the completion event. Update acts only when GuestPhase
 * differs from its saved copy, and then chooses skin, animation, looping and facing for that
 * phase. Separately, the first time the phase-1 wait passes half of KeepTime, it turns on
 * SkillMode and the "待机过半" loop. When the one-shot animations for -3012 and 3002 complete, the
 * phase moves on to -3013 and 3003.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Spine.Unity;
using UnityEngine.SceneManagement;

public class GuestAction_Spine_MisPuff : MonoBehaviour
{
    #region 程序组件

    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    
    #endregion

    #region 制作组件

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")]
    public List<GuestSpineInfo> GuestSpineInfoList;

    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;

    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<string> AnimationNameList;

    #endregion

    #region 设定值

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;

    #endregion

    #region 美术组件

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    #endregion

    void Start()
    {
        // When several entries share the guest type, the last one wins. With no match,
        // SelectSpineName keeps its inspector value. Random.Range with int bounds excludes the
        // upper bound, so any index of GuestSpineID can be picked.
        foreach(var spineInfo in GuestSpineInfoList)
        {
            if(spineInfo.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                SelectSpineName = spineInfo.GuestSpineID[Random.Range(0, spineInfo.GuestSpineID.Count)];
            }
        }

        Cmd_ChangeSkin("泡芙普通");

        AnimationNameList = new List<string>();

        foreach (var animation in CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(animation.Name);
        }

        // -1 makes the first Update apply the current phase, unless GuestPhase is itself -1.
        ActionPhace_LocalSave = -1;

        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    void Update()
    {
        // Runs only when the phase changes, so looping animations set here are not restarted every
        // frame.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // A Y rotation of 180 mirrors the art; 0 restores its default facing.
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -1002:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -3011:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -3012:
                    Cmd_ChangeSkin("泡芙普通");
                    // Played without looping so that its completion event fires.
                    // Cmd_ChangeHoldingAnimation turns that event into phase -3013.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -500:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 3000:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case 3001:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 3002:
                    Cmd_ChangeSkin("泡芙普通");
                    // A one-shot animation; when it completes, Cmd_ChangeHoldingAnimation moves
                    // the guest to phase 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 0:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    // Faces the way the guest travels: when StartPoint has a smaller x than
                    // followPosition, the art is mirrored.
                    if (Action.StartPoint.x < Action.followPosition.x)
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;

                case 1:
                    {
                        Cmd_ChangeSkin("泡芙普通");

                        // SkillMode is set by the half-time check below, so once that check has
                        // fired, phase 1 shows "待机过半" in place of "待机".
                        if (Action.SkillMode)
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "待机过半", true);
                        }
                        else
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        }
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }


                case 2:
                    {
                        // A finished order walks off normally. An unfinished one swaps to the
                        // "泡芙膨胀" skin and multiplies MoveSpeedRate by 1.5, so 1 becomes 1.5, and
                        // each new entry into this branch multiplies it again.
                        if (Action.OrderComplete)
                        {
                            Cmd_ChangeSkin("泡芙普通");
                            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                            ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            Cmd_ChangeSkin("泡芙膨胀");
                            Action.MoveSpeedRate *= 1.5f;
                            CurrectSpine.AnimationState.SetAnimation(0, "吹飞", true);

                            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        }
                        break;
                    }

                case 5:
                    Cmd_ChangeSkin("泡芙膨胀");
                    CurrectSpine.AnimationState.SetAnimation(0, "膨胀", false);

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }

        // Checked every frame, outside the phase switch. KeepTime_OverHalf is never cleared here,
        // so this fires at most once per component. Example: with KeepTime 20, it fires once Timer
        // passes 10.
        if(Action.GuestPhase == 1 && ((Action.Timer / Action.KeepTime) > 0.5f) && KeepTime_OverHalf == false)
        {
            KeepTime_OverHalf = true;

            Action.SkillMode = true;

            Cmd_ChangeSkin("泡芙普通");

            CurrectSpine.AnimationState.SetAnimation(0, "待机过半", true);
            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    #region 状态机_动画切换

    public void Cmd_ChangeHoldingAnimation()
    {
        // Runs on every animation completion, but only the phases with one-shot animations move
        // on. The next Update sees the new phase.
        if (ActionPhace_LocalSave == -3012)
        {
            Action.GuestPhase = -3013;
        }

        if (ActionPhace_LocalSave == 3002)
        {
            Action.GuestPhase = 3003;
        }
    }
    #endregion

    #region 功能_外观切换

    public void Cmd_ChangeSkin(string SkinID)
    {
        var skeleton = CurrectSpine.Skeleton;

        var newSkin = skeleton.Data.FindSkin(SkinID);

        skeleton.SetSkin(newSkin);
        // Puts the slots back to their setup attachments, so the new skin's attachments show at
        // once.
        skeleton.SetSlotsToSetupPose();
    }
    #endregion
}
