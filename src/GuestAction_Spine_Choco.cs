/*
 * Mirrors the guest's GuestPhase onto its Spine animation and facing. Update compares the phase
 * with ActionPhace_LocalSave and, only on a change, sets track 0 and turns ArtRect to 0 or 180
 * degrees on Y. For the two one-shot animations, the Complete callback advances GuestPhase itself,
 * so the next Update sees a new phase.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class GuestAction_Spine_Choco : MonoBehaviour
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
        // -1 matches no case, so any real starting phase differs and is applied on the first
        // frame; a phase of -1 itself is ignored.
        ActionPhace_LocalSave = -1;

        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry) 
        { Cmd_ChangeHoldingAnimation(); };
    }

    // Update is called once per frame
    void Update()
    {
        // Comparing with the saved phase keeps SetAnimation from restarting the animation every
        // frame.
        if(ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                default:
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "行走", true);

                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;




                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "行走", true);

                    // During phase 0 the facing is chosen once from the walk direction: a start
                    // left of followPosition flips ArtRect 180 degrees; otherwise it faces 0.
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
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 2:
                    CurrectSpine.AnimationState.SetAnimation(0, "行走", true);

                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;


                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "行走", true);

                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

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
                    // The shared bounce plays on SpecialAnimator alongside the non-looping idle,
                    // whose completion moves the phase on.
                    Action.SpecialAnimator.Play("通用动画_弹跳");

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;


            }
        }
    }

    /// <summary>
    /// Complete also fires at each loop end of looping animations; only the saved phases -3012 and
    /// 3002 react, moving on to -3013 and 3003, which Update then saves but leaves to its default
    /// branch.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            default:

                break;

            case -3012:
                Action.GuestPhase = -3013; 
                break;


            case 3002:
                Action.GuestPhase = 3003;
                break;

        }
    }


}
