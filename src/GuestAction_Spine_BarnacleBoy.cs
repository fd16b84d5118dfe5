/*
 * Maps GuestAction.GuestPhase to a Spine animation on track 0 and an ArtRect facing, without the
 * conch states of the adventurer version. Phase 2 always uses the plain walk, and phase 9 loops
 * "好吃极了！！". Update reacts only when the phase differs from ActionPhace_LocalSave. The Complete
 * handler registered in Start only advances the two one-shot phases, -3012 to -3013 and 3002 to
 * 3003.
 */
using Sandy;
using Spine.Unity;
using UnityEngine;

public class GuestAction_Spine_BarnacleBoy : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        // With -1 cached, the first Update applies the starting phase unless that phase is -1
        // itself.
        ActionPhace_LocalSave = -1;
        // The handler runs at the end of every clip, including each cycle of a loop; only the two
        // one-shot phases react to it.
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
            // Phases without a case, including -3013 and 3003, keep the previous animation and
            // facing.
            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0f,180f,0f);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                // The end of this one-shot Spine clip, not the SpecialAnimator bounce, is what
                // moves the guest to -3013.
                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Faces the walk direction: a StartPoint left of followPosition gives a Y
                    // rotation of 180, otherwise 0.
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
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case 2:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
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
                    // Plays once, so its completion can trigger the step to phase 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case 9:
                    CurrectSpine.AnimationState.SetAnimation(0, "好吃极了！！", true);
                    ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
            }
        }
    }

    /// <summary>
    /// Writing GuestPhase here makes the next Update cache the new phase, which has no case, so the
    /// last clip stays as it is.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;
            case 3002:
                Action.GuestPhase = 3003;
                break;
        }
    }
}
