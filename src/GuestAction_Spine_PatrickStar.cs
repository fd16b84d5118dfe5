/*
 * Sets this guest's Spine animation, skin and skin bonus from its GuestAction. Start stores the
 * skeleton's animation names, which Cmd_GetCurrectAnimationName needs before any Update. It then
 * picks a skin from LootManager, applies it, and applies the bonus of the matching SkinList entry.
 * On each phase change, Update resolves an action name to a guest-specific or shared animation and
 * sets the facing. A true P_ChangeSelection plays "找东西" once and clears the flag. When the
 * one-shot animations for -3012 and 3002 complete, the phase moves on to -3013 and 3003.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Spine.Unity;
using UnityEngine.SceneManagement;

public class GuestAction_Spine_PatrickStar : MonoBehaviour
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
    #endregion

    #region 美术组件

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    #endregion

    void Start()
    {
        AnimationNameList = new List<string>();

        foreach (var animation in CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(animation.Name);
        }

        // -1 makes the first Update apply the current phase, unless GuestPhase is itself -1.
        ActionPhace_LocalSave = -1;

        #region 服装皮肤配置功能

        Cmd_ChangeSkinAction();
        #endregion

        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    void Update()
    {
        // Runs only when the phase changes, so looping animations are not restarted every frame.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            string Animation = "";

            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    Animation = Cmd_GetCurrectAnimationName("走动");

                    CurrectSpine.AnimationState.SetAnimation(0, Animation, true);
                    // A Y rotation of 180 mirrors the art; 0 restores its default facing.
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -1002:
                    Animation = Cmd_GetCurrectAnimationName("待机");
                    
                    CurrectSpine.AnimationState.SetAnimation(0, Animation, true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -3011:
                    Animation = Cmd_GetCurrectAnimationName("待机");

                    CurrectSpine.AnimationState.SetAnimation(0, Animation, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -3012:
                    Animation = Cmd_GetCurrectAnimationName("吃冰");

                    // Not looped, so its completion event fires and Cmd_ChangeHoldingAnimation
                    // moves the phase to -3013.
                    CurrectSpine.AnimationState.SetAnimation(0, Animation, false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 3000:
                    Animation = Cmd_GetCurrectAnimationName("走动");

                    CurrectSpine.AnimationState.SetAnimation(0, Animation, true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case 3001:
                    Animation = Cmd_GetCurrectAnimationName("待机");

                    CurrectSpine.AnimationState.SetAnimation(0, Animation, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 3002:
                    Animation = Cmd_GetCurrectAnimationName("吃冰");

                    // A one-shot animation; when it completes, the phase moves to 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, Animation, false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 0:
                    Animation = Cmd_GetCurrectAnimationName("走动");

                    CurrectSpine.AnimationState.SetAnimation(0, Animation, true);

                    // When StartPoint has a smaller x than followPosition, the art is mirrored to
                    // face the way the guest moves.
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
                        Animation = Cmd_GetCurrectAnimationName("待机");

                        CurrectSpine.AnimationState.SetAnimation(0, Animation, true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }


                case 2:
                    {
                        Animation = Cmd_GetCurrectAnimationName("走动");

                        CurrectSpine.AnimationState.SetAnimation(0, Animation, true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        break;
                    }
            }
        }

        // Handled after the phase switch, so in a frame where both run, this animation replaces
        // the phase animation on track 0. Clearing the flag means it plays once per request.
        if(Action.P_ChangeSelection == true)
        {
            string Animation = Cmd_GetCurrectAnimationName("找东西");

            CurrectSpine.AnimationState.SetAnimation(0, Animation, false);
            ArtRect.localEulerAngles = new Vector3(0, 0, 0);

            Action.P_ChangeSelection = false;
        }
    }

    #region 状态机_动画切换

    public void Cmd_ChangeHoldingAnimation()
    {
        if (ActionPhace_LocalSave == -3012)
        {
            Action.GuestPhase = -3013;
        }

        if (ActionPhace_LocalSave == 3002)
        {
            Action.GuestPhase = 3003;
        }
    }

    public string Cmd_GetCurrectAnimationName(string ActionName)
    {
        // Example: with SelectSpineName "A" and action "待机", "A_待机" is returned if the skeleton
        // has it. Otherwise "通用_待机" is returned, and that name is not checked.
        string AnimationName = SelectSpineName + "_" + ActionName;
        string SpareName = "通用_" + ActionName;

        if (AnimationNameList.Contains(AnimationName))
        {
            return AnimationName;
        }
        else
        {
            return SpareName;
        }
    }
    #endregion

    #region 功能_配置

    public void Cmd_ChangeSkinAction()
    {
        // Uses this default skin unless a GuestSkinList entry for this guest type has a non-empty
        // ID. The first such entry wins.
        string Skin = "客人/普通";

        foreach (var guestSkin in LootManager.Instance.GuestSkinList)
        {
            if (guestSkin.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                if (guestSkin.GuestSkinID != "")
                {
                    Skin = guestSkin.GuestSkinID;
                    break;
                }
            }
        }

        var skeleton = CurrectSpine.Skeleton;

        var newSkin = skeleton.Data.FindSkin(Skin);

        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();

        // The bonus comes from the first SkinList entry for this character whose SkinID equals the
        // applied skin. The default skin gets a bonus only if it is listed there too.
        foreach (var skinInfo in LootManager.Instance.SkinList)
        {
            if (skinInfo.CurrectCharacter == Action.CurrectGuestInfo.GuestType)
            {
                if(skinInfo.SkinID == Skin)
                {
                    Cmd_SkinSkill(skinInfo.SkinSkillID, skinInfo.Lv);
                    break;
                }
            }
        }
    }

    public void Cmd_SkinSkill(int SkillID, int SkinLv)
    {
        // Any SkillID other than -1, 5, 6 or 7 applies no bonus.
        switch (SkillID)
        {
            case -1:
                {
                    // Skill -1 lowers ExtraRate by 0.05 at level 1 plus 0.01 for each further
                    // level. For example, level 3 subtracts 0.07.
                    float addValue = 0.05f + (SkinLv - 1) * 0.01f;

                    Action.ExtraRate -= addValue;
                }
                break;

            case 5:
                {
                    // The value is assigned, not added: level 2 gives DoubleTip 20.
                    Action.DoubleTip = 10 * SkinLv;
                }
                break;

            case 6:
                {
                    // Also assigned rather than added: level 3 gives Base_ExtraTip 30.
                    Action.Base_ExtraTip = 10 * SkinLv;
                }
                break;

            case 7:
                {
                    // GetComponentInParent searches this object first and then its ancestors for a
                    // GuestAction_Sandy, and the skin level is stored on the one found.
                    GetComponentInParent<GuestAction_Sandy>().SkinSkill01_Lv = SkinLv;
                }
                break;
        }
    }
    #endregion
}
