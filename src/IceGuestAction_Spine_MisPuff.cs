/*
 * Plays a guest's Spine art from its GuestPhase. Start picks a skin name for the guest's type,
 * applies the base skin and records the asset's animation names. Update reacts to each phase
 * change with a skin, an animation and a facing. Some phases also act back on the guest: a failed
 * departure raises its speed, and the non-looping animations of phases -3012 and 3002 advance the
 * phase when they complete. A separate check switches to the 待机过半 loop and raises SkillMode once
 * half the wait time has passed.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class IceGuestAction_Spine_MisPuff : MonoBehaviour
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
    /// 客人的Spine列表
    /// </summary>
    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")]
    public List<GuestSpineInfo> GuestSpineInfoList;

    /// <summary>
    /// 当前美术样式
    /// </summary>
    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;

    /// <summary>
    /// 动画名称库
    /// </summary>
    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<String> AnimationNameList;

    /// <summary>
    /// 本地记录的角色行动类型
    /// </summary>
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    /// <summary>
    /// 待机过半标志
    /// </summary>
    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;

    /// <summary>
    /// Spine元件外壳
    /// </summary>
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    void Start()
    {
        //随机皮肤
        foreach (GuestSpineInfo spineInfo in this.GuestSpineInfoList)
        {
            // Each entry whose GuestType matches draws a random name, so with duplicate types the
            // last match wins. A matching entry needs at least one ID, since indexing an empty
            // list throws.
            if(spineInfo.GuestType == this.Action.CurrectGuestInfo.GuestType)
            {
                this.SelectSpineName = spineInfo.GuestSpineID[UnityEngine.Random.Range(0, spineInfo.GuestSpineID.Count)];
            }
        }
        Cmd_ChangeSkin("泡芙西部");

        //受模式影响的动画名称库
        this.AnimationNameList = new List<string>();
        foreach(Spine.Animation animation in this.CurrectSpine.SkeletonData.Animations)
        {
            this.AnimationNameList.Add(animation.Name);
        }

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
                //出现阶段-跑动中
                case 0:
                    // Every case sets a skin first, so the inflated skin used in phases 2 and 5
                    // never carries over into a later phase.
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    if (Action.StartPoint.x < Action.followPosition.x)
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;

                //出现阶段-待机中
                case 1:
                    Cmd_ChangeSkin("泡芙西部");
                    // SkillMode is raised by the half-time check below. Once it is set,
                    // re-entering phase 1 resumes the 待机过半 loop instead of the plain idle.
                    if (Action.SkillMode)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机过半", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    }
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                //选卡完成-离去中
                case 2:
                    if (Action.OrderComplete)
                    {
                        Cmd_ChangeSkin("泡芙西部");
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        Cmd_ChangeSkin("泡芙西部膨胀");
                        // This runs once per entry into phase 2, because the switch fires only on
                        // a change. A MoveSpeedRate of 1 becomes 1.5, and each later entry
                        // multiplies it again.
                        Action.MoveSpeedRate = Action.MoveSpeedRate * 1.5f;
                        CurrectSpine.AnimationState.SetAnimation(0, "吹飞", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;

                //丁达尔效果-跳跃阶段
                case -3012:
                    Cmd_ChangeSkin("泡芙西部");
                    // This animation is played once, not looped, so its completion lets
                    // Cmd_ChangeHoldingAnimation move the phase to -3013. The bounce on
                    // SpecialAnimator runs alongside it.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                //丁达尔效果-消失阶段
                case -3011:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                //大招效果-吹飞
                case 5:
                    Cmd_ChangeSkin("泡芙西部膨胀");
                    // Not looped, so the 膨胀 animation holds its last pose until the phase changes.
                    CurrectSpine.AnimationState.SetAnimation(0, "膨胀", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -500:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                case -1001:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case -1002:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case 3000:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;

                case 3001:
                    Cmd_ChangeSkin("泡芙西部");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;

                //吃冰阶段
                case 3002:
                    Cmd_ChangeSkin("泡芙西部");
                    // Not looped, so when 吃冰 completes the phase moves to 3003. That phase has no
                    // case here, so the finished animation stays.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }
        //待机阶段1/2耗时之后更新为大招动作
        if(this.Action.GuestPhase == 1 && (this.Action.Timer / this.Action.KeepTime) > 0.5f && this.KeepTime_OverHalf == false)
        {
            // Example: KeepTime 10 and Timer 5.1 give 0.51, which is past half. The latch makes
            // this fire only once. Because it runs after the switch, it overrides the plain idle
            // in the same frame when phase 1 begins past the half.
            this.KeepTime_OverHalf = true;
            this.Action.SkillMode = true;
            Cmd_ChangeSkin("泡芙西部");
            CurrectSpine.AnimationState.SetAnimation(0, "待机过半", true);
            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// 手持动画帧不循环的动作点
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        // Any completed animation lands here. Only -3012 and 3002 are advanced, to -3013 and 3003,
        // and the next Update picks up the new value.
        switch (this.ActionPhace_LocalSave)
        {
            case -3012:
                this.Action.GuestPhase = -3013;
                break;
            case 3002:
                this.Action.GuestPhase = 3003;
                break;
        }
    }

    /// <summary>
    /// 指令_切换皮肤
    /// </summary>
    /// <param name="SkinID"></param>
    public void Cmd_ChangeSkin(string SkinID)
    {
        var skel = this.CurrectSpine.Skeleton;
        var skin = skel.Data.FindSkin(SkinID);
        // SkinID is looked up by name in the skeleton data. Resetting slots to the setup pose
        // makes the new skin's attachments show immediately.
        skel.SetSkin(skin);
        skel.SetSlotsToSetupPose();
    }
}
