/*
 * Drives a customer's Spine skeleton from the customer's phase number. Each frame it compares
 * GuestPhase on the linked IceGuestAction with a locally cached copy. Only when they differ does
 * it play the looping or one-shot animation for that phase and turn the art shell. A Complete
 * listener registered in Start calls Cmd_ChangeHoldingAnimation, which writes a following phase
 * back into IceGuestAction for two specific phases, so the end of an animation can advance the
 * customer's logic.
 */
using UnityEngine;
using Spine.Unity;          // 引擎API
using Spine;                // 数据API

/// <summary>
/// 沙芽关卡专用spine元件(Set动画效果Prefab)
/// </summary>
public class IceGuestAction_Spine_Sandy : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public IceGuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;            // 对应的Spine元件

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;               // 行动状态_本地记录

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;


    // Start is called before the first frame update
    void Start()
    {
        // Starting at -1 makes the first Update see a change for any phase other than -1, so the
        // matching animation plays at once.
        ActionPhace_LocalSave = -1;

        // 动画终结事件
        CurrectSpine.AnimationState.Complete += delegate
        {
            // 修改动画状态
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Animations are set only on a phase change; re-setting them every frame would restart the
        // clip each frame.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            // 移动相关
            // 状态为0：移动中
            if (ActionPhace_LocalSave == 0)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                // The art is mirrored by a 180° Y rotation when the start x is less than the
                // follow position x, and left unrotated otherwise.
                if (Action.StartPoint.x < Action.followPosition.x)
                {
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            // 状态为1：待机
            else if (ActionPhace_LocalSave == 1)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
            }
            // 状态为2：退场
            else if (ActionPhace_LocalSave == 2)
            {
                CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                ArtRect.localEulerAngles = new Vector3(0, 180, 0);
            }
            // 送食物相关
            // 状态为7：完成送食物
            else if (ActionPhace_LocalSave == 7)
            {
                // Phase 7 plays once without looping, so its end fires the Complete event
                // registered in Start.
                CurrectSpine.AnimationState.SetAnimation(0, "送东西", false);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }

    // 方法：动画播放完毕后推进阶段
    public void Cmd_ChangeHoldingAnimation()
    {
        // 送食物动画完毕
        if (ActionPhace_LocalSave == -3012)
        {
            // Only the cached phase is checked, so this acts only if Update has already recorded
            // -3012 when an animation completes; any other cached phase leaves GuestPhase
            // unchanged.
            Action.GuestPhase = -3013;
        }
        // 开始食用动画完毕
        else if (ActionPhace_LocalSave == 3002)
        {
            Action.GuestPhase = 3003;
        }
    }
}
