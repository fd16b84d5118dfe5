/*
 * Turns a guest's GuestPhase into a Spine animation and a facing. Update compares the phase with a
 * cached copy and acts only when it changes, picking a looping animation and rotating ArtRect.
 * Phases other than 0, 1 and 2 update the cache but keep the current animation. Completed
 * animations are routed to Cmd_ChangeHoldingAnimation, whose body is empty.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class IceGuestAction_Spine_Base : MonoBehaviour
{
    /// <summary>
    /// 角色移动组件
    /// </summary>
    [Tooltip("角色的行动逻辑")]
    public IceGuestAction Action;

    /// <summary>
    /// 当前角色的Spine
    /// </summary>
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    /// <summary>
    /// 本地记录的角色行动类型
    /// </summary>
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    /// <summary>
    /// Spine元件外壳
    /// </summary>
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    void Start()
    {
        // -1 makes the first Update apply the current phase, unless that phase is itself -1.
        ActionPhace_LocalSave = -1;
        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    private void Update()
    {
        //状态刷新
        if (this.ActionPhace_LocalSave != this.Action.GuestPhase)
        {
            this.ActionPhace_LocalSave = Action.GuestPhase;
            switch (this.ActionPhace_LocalSave)
            {
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Turning ArtRect 180 degrees around Y mirrors the art. This happens when the
                    // guest starts left of its follow position, e.g. start x 0 and target x 5.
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
                    // OrderComplete is read only at the moment phase 2 begins, and it chooses
                    // between the normal walk out and the disappointed one.
                    if (Action.OrderComplete)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    }
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// 指令_切换吃手势
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {

    }
}
