/*
 * Drives the Spine animation and the facing of a guest that can hand out ice cream. Update watches
 * the shared GuestAction.GuestPhase. Whenever the phase differs from the last value seen, it plays
 * the clip for the new phase on track 0 and turns ArtRect to one side or the other. When a clip
 * finishes, the Complete callback moves one-shot phases on by writing to GuestPhase, and the next
 * Update picks that up. Cmd_SkillActive lets other code play the skill clip outside this cycle.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class GuestAction_Spine_Cooker : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    /// <summary>
    /// The last phase acted on. Update compares it with GuestPhase each frame, so each phase change
    /// plays its clip once.
    /// </summary>
    [Tooltip("顾客的行动状态_本地记录")]

    public int ActionPhace_LocalSave;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    // Start is called before the first frame update
    void Start()
    {
        // Starting at -1 makes the first Update apply whatever phase the guest starts in, unless
        // that phase is itself -1.
        ActionPhace_LocalSave = -1;//初始化本地参照值

        // Runs on every completion, including each loop of a looping clip, so the handler checks
        // the phase, and sometimes the clip name, before it acts.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            //同步本地参照值
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // A Y rotation of 180 mirrors the art, and 0 restores its default facing.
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

                // Plays a single idle pass along with the shared bounce. When that pass completes
                // the guest moves to -3013, so the length of the idle clip sets the delay.
                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -3003:
                    CurrectSpine.AnimationState.SetAnimation(0, "瞧不起冰淇淋", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case 0://正常移动：不带托盘
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Faces by direction of travel: when the start point lies left of the follow
                    // position on x, the art is turned 180.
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
                    // OrderComplete is read once, when phase 2 begins. Later changes to it do not
                    // swap the clip.
                    if(Action.OrderComplete == true)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "开心移动", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    }
                    
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;


                case 20://表演发冰淇淋
                    CurrectSpine.AnimationState.SetAnimation(0, "技能1", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }
    }


    /// <summary>
    /// Plays the non-looping skill clip directly, outside the phase switch. The phase is left
    /// unchanged, so the completion case for the current phase decides what follows.
    /// </summary>
    public void Cmd_SkillActive()
    {
        CurrectSpine.AnimationState.SetAnimation(0, "技能1", false);

        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
    }


    /// <summary>
    /// 切换拿东西的动画
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;

            case -3003:
                // The clip name is checked so that the completion of another clip, such as 技能1
                // from Cmd_SkillActive, does not advance the phase.
                if(CurrectSpine.AnimationState.GetCurrent(0).Animation.Name == "瞧不起冰淇淋")
                {
                    Action.GuestPhase = -3004;
                }
                break;

            case 3002:
                Action.GuestPhase = 3003;
                break;

            case 1:
                // In phases 1 and -500 a finished skill clip would otherwise hold its last frame.
                // This returns the guest to looping idle.
                if(CurrectSpine.AnimationState.GetCurrent(0).Animation.Name == "技能1")
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                }
                break;

            case -500:
                if (CurrectSpine.AnimationState.GetCurrent(0).Animation.Name == "技能1")
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                }
                break;

            // When the phase-20 skill clip ends, the guest leaves only if its order is complete.
            // Otherwise the phase stays at 20.
            case 20:
                if(Action.OrderComplete == true)
                {
                    Action.GuestPhase = 2;
                }
                break;
        }
    }
}
