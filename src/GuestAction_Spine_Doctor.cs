/*
 * Keeps a guest's Spine animation and facing in step with GuestAction.GuestPhase. Each Update
 * compares the phase with the stored copy. On a change it plays the clip for the new phase on
 * track 0 and sets ArtRect's Y rotation. The Complete callback writes the next phase into
 * GuestPhase for -3012, -3003 and 3002, and the next frame reacts to it. Cmd_SkillActive plays a
 * looping skill clip without changing the phase.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class GuestAction_Spine_Doctor : MonoBehaviour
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

        // Fires on every completion, looping clips included. The handler decides from
        // ActionPhace_LocalSave, not from which clip ended.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Phases not listed in the switch still update the stored copy, but they leave the current
        // clip and facing as they were.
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

                case -3003:
                    // This clip loops, and Complete fires at the end of its first loop, so phase
                    // -3003 lasts one loop before the handler moves it to -3004.
                    CurrectSpine.AnimationState.SetAnimation(0, "不健康", true);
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
            }
        }
    }

    /// <summary>
    /// Swaps track 0 to the looping 不健康2 clip and leaves the phase alone. The next phase change
    /// seen in Update replaces the clip.
    /// </summary>
    public void Cmd_SkillActive()
    {
        //播放技能动画
        CurrectSpine.AnimationState.SetAnimation(0, "不健康2", true);

        ArtRect.localEulerAngles = new Vector3(0,0,0);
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
                // This advances on any completion while in -3003, whatever clip is playing at the
                // time.
                Action.GuestPhase = -3004;
                break;

            case 3002:
                Action.GuestPhase = 3003;
                break;
        }
    }
}
