/*
 * Turns a guest's GuestPhase into Spine animations and a facing, acting only when the phase
 * differs from a cached copy. Each animation is resolved through Cmd_GetCurrectAnimationName, so a
 * model-specific name wins over the shared 通用 one. Update also watches the guest's
 * P_ChangeSelection flag. When the flag is raised, it plays a one-off 找东西 animation and lowers the
 * flag again. Completed animations may advance the phase for phases -3012 and 3002.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IceGuestAction_Spine_PatrickStar : MonoBehaviour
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
    /// 当前美术样式
    /// </summary>
    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;

    /// <summary>
    /// 动画名称库
    /// </summary>
    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<string> AnimationNameList;

    /// <summary>
    /// 本地记录的角色行动类型
    /// </summary>
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    /// <summary>
    /// 美术外壳元件
    /// </summary>
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    void Start()
    {
        //受模式影响的动画名称库
        this.AnimationNameList = new List<string>();
        // The names are read from the asset already on CurrectSpine. SelectSpineName is not set in
        // this class, so its value is whatever was assigned to the field.
        foreach (Spine.Animation animation in this.CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(animation.Name);
        }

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
            string CurrectMotion = "";
            this.ActionPhace_LocalSave = Action.GuestPhase;
            switch (this.ActionPhace_LocalSave)
            {
                case 0:
                    CurrectMotion = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectMotion, true);
                    // Rotating ArtRect 180 degrees around Y mirrors the art when the guest starts
                    // left of its follow position.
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
                    CurrectMotion = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectMotion, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 2:
                    CurrectMotion = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectMotion, true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
            }
        }
        //当图标点击刷新标记抬起时，更新为找东西动作
        if (this.Action.P_ChangeSelection)
        {
            // This check runs after the phase switch, so a raised flag overrides the phase
            // animation in the same frame. 找东西 plays once and is not looped.
            string CurrectMotion = Cmd_GetCurrectAnimationName("找东西");
            CurrectSpine.AnimationState.SetAnimation(0, CurrectMotion, false);
            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
            // Lowering the flag here makes each raise play the animation once. If the flag stayed
            // raised, the animation would restart every frame.
            this.Action.P_ChangeSelection = false;
        }
    }

    /// <summary>
    /// 手持动画帧不循环的动作点
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        // Runs on each completed animation. -3012 and 3002 advance to -3013 and 3003, and the next
        // Update handles the new value.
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
    /// 指令_获得当前动画名
    /// 当前动作已经根据边栏模式完成了过滤
    /// </summary>
    /// <param name="ActionName"></param>
    /// <returns></returns>
    public string Cmd_GetCurrectAnimationName(string ActionName)
    {
        // The specific name is SelectSpineName, an underscore and the action. When the asset lacks
        // it, 通用_ plus the action is returned without checking, e.g. 通用_找东西.
        string _mianInfo = this.SelectSpineName + "_" + ActionName;
        string _tempInfo = "通用_" + ActionName;
        if (this.AnimationNameList.Contains(_mianInfo))
        {
            _tempInfo = _mianInfo;
        }
        return _tempInfo;
    }
}
