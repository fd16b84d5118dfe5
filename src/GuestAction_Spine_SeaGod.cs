/*
 * Drives a guest's Spine skeleton from its GuestAction. Update acts only on the frame GuestPhase
 * differs from the last value it saw: it sets track 0 and turns ArtRect. The Complete handler
 * hooked in Start sends every finished animation through Cmd_ChangeHoldingAnimation.
 * PrepareAnimation links the calls: a skill call records it, phase 1 restores it instead of idle,
 * and phase 2 clears it. Phases 3002 and -3012 play one-shot animations whose completion writes
 * the next phase back into GuestAction.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 海神的Spine动画：随行动阶段切换动画和朝向，并播放技能动画
/// Like the other GuestAction_Spine_* scripts it applies an animation and facing when GuestPhase
/// changes. GuestAction_SeaGod calls Cmd_SkillAnimationActive: 0 and 2 loop the preparing pose of
/// its order skill and of its refill skill (kept while it waits, even across a phase change), 1
/// and 3 play that skill once.
/// </summary>
public class GuestAction_Spine_SeaGod : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    [Tooltip("技能动画名：0召唤订单准备 1召唤订单 2补给准备 3补给")]
    public string[] SkillAnimations = { "召唤订单准备", "召唤订单", "补给准备", "补给" };

    // 正在准备的技能动画，等待时保持
    private string PrepareAnimation = "";

    void Start()
    {
        // -1 differs from phase 0, so the first Update applies the entry animation even when
        // GuestPhase starts at 0.
        ActionPhace_LocalSave = -1;
        // Spine raises Complete at the end of each loop as well as each one-shot, so the handler
        // filters by phase and by Loop.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    void Update()
    {
        if (ActionPhace_LocalSave == Action.GuestPhase)
        {
            return;
        }
        ActionPhace_LocalSave = Action.GuestPhase;
        switch (ActionPhace_LocalSave)
        {
            case 0:
                CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                // Mirrors the art (y 180) when the target lies to the right, e.g. start x 100,
                // target x 300.
                ArtRect.localEulerAngles = new Vector3(0, Action.StartPoint.x < Action.followPosition.x ? 180 : 0, 0);
                break;
            case 1:
                CurrectSpine.AnimationState.SetAnimation(0, PrepareAnimation != "" ? PrepareAnimation : "待机", true);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case 2:
                // Cleared on leaving so that a later phase 1 falls back to idle.
                PrepareAnimation = "";
                CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                break;
            // The completion handler then sets 3003, which has no case here, so the skeleton keeps
            // the last frame.
            case 3002:
                CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case -3011:
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case -3012:
                CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                Action.SpecialAnimator.Play("通用动画_弹跳");
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// 技能动画：0、2循环播放准备动作，1、3播放一次技能
    /// </summary>
    public void Cmd_SkillAnimationActive(int SkillID)
    {
        // Ids outside the array, e.g. 4 with four names, are ignored.
        if (SkillID < 0 || SkillID >= SkillAnimations.Length)
        {
            return;
        }
        // Even ids loop and are remembered; odd ids play once. For example, 3 plays the refill
        // once and leaves PrepareAnimation untouched, so the previous pose returns on Complete.
        bool Prepare = SkillID % 2 == 0;
        if (Prepare)
        {
            PrepareAnimation = SkillAnimations[SkillID];
        }
        CurrectSpine.AnimationState.SetAnimation(0, SkillAnimations[SkillID], Prepare);
        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 动画结束：技能放完回到准备动作，一次性动画推进阶段
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case 1:
                // Only a finished non-looping skill restarts the pose; without the Loop check,
                // each loop of the pose would restart itself.
                TrackEntry Current = CurrectSpine.AnimationState.GetCurrent(0);
                if (Current != null && !Current.Loop && PrepareAnimation != "")
                {
                    CurrectSpine.AnimationState.SetAnimation(0, PrepareAnimation, true);
                }
                break;
            case 3002:
                // The next Update picks up the new phase.
                Action.GuestPhase = 3003;
                break;
            case -3012:
                Action.GuestPhase = -3013;
                break;
        }
    }
}
