/*
 * Maps GuestAction.GuestPhase to a Spine animation on track 0 and a facing for ArtRect. Update
 * acts only when the phase differs from ActionPhace_LocalSave, so each animation starts once per
 * phase change. A Complete handler registered in Start calls Cmd_ChangeHoldingAnimation whenever a
 * clip on the skeleton finishes. That either advances one-shot phases (-3012 to -3013, 3002 to
 * 3003) or re-sets the loop for phases 1 and 2. GuestAction_Adventurer sets TakeConch, which turns
 * the phase-1 idle into the conch loop.
 */
using Sandy;
using Spine.Unity;
using UnityEngine;

public class GuestAction_Spine_Adventurer : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("拿海螺")]
    public bool TakeConch;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        // With -1 cached, the first Update applies whatever phase the guest starts in, unless that
        // phase is itself -1.
        ActionPhace_LocalSave = -1;
        // Complete also fires at the end of each cycle of a looping clip, so the handler runs
        // repeatedly while a loop plays.
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            // Phases without a case, such as -3013 and 3003, leave the current animation and
            // facing unchanged.
            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // A Y rotation of 180 mirrors the art, and 0 restores it; each case picks one
                    // of the two.
                    ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Phase 0 faces the walk direction: a StartPoint left of followPosition gives
                    // 180, otherwise 0.
                    if (Action.StartPoint.x < Action.followPosition.x)
                    {
                        ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    }
                    else
                    {
                        ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                    break;
                case 1:
                   // TakeConch is read only when phase 1 is entered or a clip completes. A change
                   // mid-phase shows up at the next completion, or through the clip
                   // GuestAction_Adventurer sets directly.
                   if(TakeConch)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "使用神奇海螺", true);
                    }
                   else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    }
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case 2:
                    if(Action.OrderComplete)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    }
                   
                    ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case 3002:
                    // Plays once; its completion moves the guest to phase 3003 through
                    // Cmd_ChangeHoldingAnimation.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case 21:
                    // Plays once, and phase 21 has no completion case, so nothing replays it or
                    // advances the phase from here.
                    CurrectSpine.AnimationState.SetAnimation(0, "神奇海螺交付", false);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
            }
        }
    }

    /// <summary>
    /// The one-shot cases write GuestPhase directly; the next Update sees the change and caches the
    /// new phase.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;
            // After the non-looping "神奇海螺开始中" set by GuestAction_Adventurer completes, this case
            // switches to the looping conch animation.
            case 1:
                if (TakeConch)
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "使用神奇海螺", true);
                }
                else
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                }
                ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                break;
            case 2:
                // Any completion in phase 2 sets the walk again, "失望移动" if the order was not
                // complete, as Update chose it.
                CurrectSpine.AnimationState.SetAnimation(0, Action.OrderComplete ? "移动" : "失望移动", true);
                ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                break;
            // Reached when the one-shot "吃冰" clip from Update finishes.
            case 3002:
                Action.GuestPhase = 3003;
                break;
        }
    }
}
