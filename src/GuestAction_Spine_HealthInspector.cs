/*
 * Maps a guest's GuestPhase to Spine clips and facing, and replays only when the phase differs
 * from the value seen last frame. When the clip for -3012 or 3002 completes, the handler writes
 * the following phase into GuestPhase, and the next Update reacts to it. Phase 14 has its own
 * looping clip and no completion step.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class GuestAction_Spine_HealthInspector : MonoBehaviour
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
        // Starting at -1 makes the first Update apply the starting phase, unless the guest starts
        // at -1.
        ActionPhace_LocalSave = -1;//初始化本地参照值

        // Runs after every finished clip or loop, but only the -3012 and 3002 cases act on it.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Phases not listed are recorded but keep the current clip and facing.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            //同步本地参照值
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                // This clip does not loop, so Complete fires once at its end and moves the guest
                // to 3003.
                case 3002:
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -1001://不健康移动
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -1002://不健康待机
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -3011://等待收货
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 0://正常移动：不带托盘
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // The art is turned 180 when the start point lies left of the follow position
                    // on x.
                    if (Action.StartPoint.x < Action.followPosition.x)
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;

                case 1://带托盘待机
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 2://带托盘离开
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;


                // Loops with the art turned 180. The completion handler has no case for 14, so
                // this class never moves the guest out of this phase.
                case 14://对方满意
                    CurrectSpine.AnimationState.SetAnimation(0, "满足！", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// 切换拿东西的动画
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        // Writing to GuestPhase rather than to the local copy lets the next Update see the change
        // and play the clip for the new phase.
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
