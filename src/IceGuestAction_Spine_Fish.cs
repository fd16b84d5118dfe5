/*
 * Runs a fish guest's Spine art. Start randomly picks one of two skeleton assets, applies a fixed
 * skin and records every animation name the chosen asset holds. Update turns each change of
 * GuestPhase into a looping walk or idle animation and a facing. Cmd_GetCurrectAnimationName
 * resolves each name so that a model-specific animation wins over the shared one. Completed
 * animations may push the phase forward.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class IceGuestAction_Spine_Fish : MonoBehaviour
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
    /// 不同类型凤尾鱼的Spine列表
    /// </summary>
    [Tooltip("凤尾鱼的Spine元件")]
    public List<SkeletonDataAsset> FishSpine;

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
    public List<string> AnimationNameList;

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
        //随机皮肤
        if (UnityEngine.Random.Range(0, 2) != 1)
        {
            // Random.Range(0, 2) returns 0 or 1, so each asset is chosen half the time.
            // SelectSpineName becomes the prefix of that asset's model-specific animation names.
            CurrectSpine.skeletonDataAsset = FishSpine[0];
            SelectSpineName = "凤尾鱼";
        }
        else
        {
            CurrectSpine.skeletonDataAsset = FishSpine[1];
            SelectSpineName = "凤尾鱼2";
        }
        // Initialize(true) rebuilds the skeleton from the newly assigned asset. The skin lookup
        // and animation list below must come after it, or they would read the previous asset.
        CurrectSpine.Initialize(true);

        string skinName = "客人/西部";
        var skel = CurrectSpine.Skeleton;
        var skin = skel.Data.FindSkin(skinName);
        skel.SetSkin(skin);
        // Resets slot attachments so the attachments of the new skin are the ones shown.
        skel.SetSlotsToSetupPose();

        //受模式影响的动画名称库
        AnimationNameList = new List<string>();
        // The list is built after Initialize, so it holds the chosen asset's animations and backs
        // the lookup in Cmd_GetCurrectAnimationName.
        foreach (Spine.Animation animation in CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(animation.Name);
        }

        ActionPhace_LocalSave = -1;
        // The handler fires whenever an animation on this skeleton completes, including each pass
        // of a looping one.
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
            // Phases without a case keep the current animation playing but still update the cache.
            switch (this.ActionPhace_LocalSave)
            {
                case 0:
                    CurrectMotion = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectMotion, true);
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
    }


    /// <summary>
    /// 涉及表情的动画结束后更换动作
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        // -3012 advances to -3013 and 3002 advances to 3003. The cached phase then differs from
        // GuestPhase, so the next Update handles the new value. Any other phase is left unchanged.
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
        // Example: with SelectSpineName 凤尾鱼2 and action 走动, 凤尾鱼2_走动 is returned if the asset has
        // it. Otherwise 通用_走动 is returned without being checked against the list.
        string _mianInfo = this.SelectSpineName + "_" + ActionName;
        string _tempInfo = "通用_" + ActionName;
        if (this.AnimationNameList.Contains(_mianInfo))
        {
            _tempInfo = _mianInfo;
        }
        return _tempInfo;
    }

    /// <summary>
    /// 客人的Spine信息集合
    /// </summary>
    [System.Serializable]
    public class GuestSpineInfo
    {
        /// <summary>
        /// 客人的种类角色
        /// 0：普通顾客 2：乞丐（胖头鱼）3：派大星
        /// </summary>
        [Tooltip("客人的类型。0：普通顾客  2：乞丐（胖头鱼）  3：派大星")]
        public int GuestType;

        /// <summary>
        /// 对应的Spine皮肤ID
        /// </summary>
        [Tooltip("客人的皮肤名称")]
        public List<string> GuestSpineID;
    }
}
