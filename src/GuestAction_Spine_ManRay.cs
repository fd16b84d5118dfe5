/*
 * Drives the ray guest's Spine view from GuestPhase like the other guest views, and adds a skin
 * and size per pose: moving phases use skin "射线2" with WalkSize, and standing phases use "射线1"
 * with HoldSize. Update applies a new look only when GuestPhase differs from
 * ActionPhace_LocalSave. Skill animations started through Cmd_SpecialActionAnimation leave the
 * saved phase untouched, so when they complete, Cmd_ChangeHoldingAnimation restores the pose of
 * phase 1 or 2 from that saved value.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class GuestAction_Spine_ManRay : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;


    [Tooltip("移动时的尺寸")]
    public Vector3 WalkSize;

    [Tooltip("等待时的尺寸")]
    public Vector3 HoldSize;



    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Start is called before the first frame update
    void Start()
    {
        // -1 is in no case, so the first real phase is applied on the first frame.
        ActionPhace_LocalSave = -1;

        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry) 
        { Cmd_ChangeHoldingAnimation(); };
    }

    // Update is called once per frame
    void Update()
    {
        if(ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                default:
                    break;
                case -1002:

                    Cmd_ChangeSkin("射线1");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    // The scale applies to this whole object, not only to ArtRect.
                    this.transform.localScale = HoldSize;

                    break;

                case -1001:
                    Cmd_ChangeSkin("射线2");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    this.transform.localScale = WalkSize;
                    break;




                case 0:
                    Cmd_ChangeSkin("射线2");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    // Phase 0 faces along the walk: a start left of followPosition flips to 180;
                    // otherwise it faces 0.
                    if (Action.StartPoint.x < Action.followPosition.x)
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }

                    this.transform.localScale = WalkSize;
                    break;

                case 1:
                    Cmd_ChangeSkin("射线1");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    this.transform.localScale = HoldSize;
                    break;

                case 2:
                    Cmd_ChangeSkin("射线2");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    this.transform.localScale = WalkSize;
                    break;


                case 3000:
                    Cmd_ChangeSkin("射线2");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    this.transform.localScale = WalkSize;
                    break;

                case 3001:
                    Cmd_ChangeSkin("射线1");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    this.transform.localScale = HoldSize;
                    break;

                case 3002:
                    Cmd_ChangeSkin("射线1");
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    this.transform.localScale = HoldSize;
                    break;

                case -3011:
                    Cmd_ChangeSkin("射线1");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    this.transform.localScale = HoldSize;
                    break;

                case -3012:
                    Cmd_ChangeSkin("射线1");
                    // Non-looping here so its Complete event advances the phase to -3013; the
                    // shared bounce plays on SpecialAnimator at the same time.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    this.transform.localScale = HoldSize;
                    break;


            }
        }
    }

    /// <summary>
    /// Applies a skin by name: FindSkin looks it up in the skeleton data, SetSkin swaps to it, and
    /// SetSlotsToSetupPose resets each slot so its attachment is resolved through the new skin
    /// straight away.
    /// </summary>
    public void Cmd_ChangeSkin(string SkinID)
    {
        Spine.Skeleton skele = CurrectSpine.Skeleton;

        Spine.Skin newSkin = skele.Data.FindSkin(SkinID);
        skele.SetSkin(newSkin);
        skele.SetSlotsToSetupPose();

    }

    /// <summary>
    /// Called by GuestAction_ManRay_WS when a skill fires; names other than "洗衣篮投掷" and "射线" fall
    /// through without effect, and both known names loop on track 0 facing front.
    /// </summary>
    public void Cmd_SpecialActionAnimation(string ActionName)
    {
        switch (ActionName)
        {
            case "洗衣篮投掷":
                // Looping, but Complete fires at the end of the first cycle, which both clears the
                // skill flag in GuestAction_ManRay_WS and, in phase 1, brings back the idle pose
                // below.
                CurrectSpine.AnimationState.SetAnimation(0, "投掷", true);

                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;

            case "射线":
                CurrectSpine.AnimationState.SetAnimation(0, "镭射", true);

                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;
        }
    }


    /// <summary>
    /// Runs on every Complete event: phases -3012 and 3002 advance GuestPhase to -3013 and 3003,
    /// and phases 1 and 2 restore their standing or moving look after a skill animation.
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

            // The idle loop's own Complete also lands here each cycle and simply restarts 待机 with
            // the same skin and size.
            case 1:
                Cmd_ChangeSkin("射线1");
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);

                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                this.transform.localScale = HoldSize;

                break;

            case 2:
                Cmd_ChangeSkin("射线2");
                CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                this.transform.localScale = WalkSize;
                break;

            case 3002:
                

                Action.GuestPhase = 3003;
                break;

        }
    }


    


}
