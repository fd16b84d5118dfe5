/*
 * Moves a jellyfish around the UI and, by chance, sends it to sting a customer. Cmd_MovePosConfirm
 * chooses each leg. With probability HurtPersent percent it targets a random customer whose
 * TopLineActive is set; otherwise it picks a random point in the MoveRange rectangle more than 500
 * units away. Update advances NowMoveDis and lerps from StartPos by NowMoveDis/MoveDis. On
 * reaching a customer it plays the sting loop and, after HitTime, sets that customer's phase to 2.
 * Cmd_ButtonDown_Kill plays a sound and destroys the jellyfish.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// 冰淇淋扫描中的水母的行动逻辑
/// </summary>
public class JellyFishActicon_Ice : MonoBehaviour
{
    [Tooltip("移动范围")]
    public List<Vector2> MoveRange;
    [Tooltip("移动速度")]
    public float MoveSpeed;                 // 移动速度
    /// <summary>
    /// Together with NowMoveDis this gives the lerp fraction; e.g. MoveDis 600 and NowMoveDis 300
    /// put the jellyfish halfway from StartPos to NowMovePos.
    /// </summary>
    public float MoveDis;                   // 移动起点与移动终点连线的距离
    public float NowMoveDis;                // 当前位置与起点连线的距离
    [Tooltip("水母的UI坐标系")]
    public RectTransform JellyfishRect;
    public Vector2 StartPos;                // 起始位置
    [Tooltip("当前要移动到的位置")]
    public Vector2 NowMovePos;        // 当前要移动到的位置

    [Tooltip("蜇人的几率")]
    public float HurtPersent;   // 蜇人的几率

    [Tooltip("盯上的客人")]
    public RectTransform GuestUnit;     // 盯上的顾客
    public IceGuestAction GuestInfo;
    [Tooltip("准备蜇人")]
    public bool Hit;                    // 准备蜇人
    [Tooltip("蜇人的时间")]
    public float HitTime;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;            // 对应的Spine元件

    public AudioClip Jellyfish_Kill;        // 水母被捏死时的声音


    // Start is called before the first frame update
    void Start()
    {
        Cmd_MovePosConfirm();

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
        if (GuestUnit != null)
        {
            // 这个顾客已经弹起，但是还未稳定，不能被蜇
            if (GuestInfo.TopLineActive == false)
            {
                Cmd_MovePosConfirm();
                return;
            }
            else
            {
                // The target is refreshed every frame so the jellyfish follows a moving customer;
                // MoveDis is recomputed from the fixed StartPos while NowMoveDis keeps growing.
                NowMovePos = GuestUnit.anchoredPosition;      // 将要去的地方是顾客的UI坐标(三阶段也是)
                NowMovePos.y += 180;                  // 因为顾客只是离开餐桌，所以还是在地板上，位置会低于餐桌，于是略微调高
                MoveDis = Vector2.Distance(StartPos, NowMovePos);       // 显式设置一下目的地和起点的距离
            }
        }
        
        // 进行移动
        if (NowMoveDis < MoveDis)
        {
            // Progress scales with frame time; at MoveSpeed 400 a 600-unit leg takes 1.5 seconds.
            NowMoveDis += MoveSpeed * Time.deltaTime;
        }
        // 不能移动了。判断一下顾客确保其还在场上
        else if (GuestInfo != null)
        {
            if (Hit == false)
            {
                Hit = true;
                // The sting loop is set only on the first arrival frame, because Hit stays true
                // until the countdown ends.
                CurrectSpine.AnimationState.SetAnimation(0, "蛰人", true);
            }
            // 记录蜇人时间
            HitTime -= Time.deltaTime;
            if (HitTime <= 0)
            {
                // 修改顾客状态
                GuestInfo.GuestPhase = 2;

                // 已完成蜇人
                Hit = false;
            }
        }
        else
        {
            Cmd_MovePosConfirm();
        }

        // 真正进行移动
        JellyfishRect.anchoredPosition = Vector2.Lerp(StartPos, NowMovePos, NowMoveDis / MoveDis);
    }

    // 方法：重设本次移动的目的地
    public void Cmd_MovePosConfirm()
    {
        GuestUnit = null;
        GuestInfo = null;
        StartPos = JellyfishRect.anchoredPosition;

        // 重置蜇人行为
        bool AttackGuest = false;
        // HurtPersent is a percentage: with 30, a roll in [0, 100) below 30 gives about a 30%
        // chance to attack.
        if (Random.Range(0f, 100) < HurtPersent)
        {
            AttackGuest = true;
        }

        if (AttackGuest)
        {
            // 区分出当前正在进行第一阶段的顾客
            List<GameObject> OnTablePhaseGuest = new List<GameObject>();
            // Only customers whose TopLineActive is true are candidates; with none, AttackGuest is
            // cleared and the leg falls back to a random point.
            foreach (GameObject EachUnit in IcePlayerDataManager.Instance.GuestList)
            {
                if (EachUnit.GetComponent<IceGuestAction>().TopLineActive)
                {
                    OnTablePhaseGuest.Add(EachUnit);
                }
            }

            if (OnTablePhaseGuest.Count > 0)
            {
                int GuestID = Random.Range(0, OnTablePhaseGuest.Count);
                GameObject AimGuest = OnTablePhaseGuest[GuestID];
                GuestUnit = AimGuest.GetComponent<RectTransform>();
                GuestInfo = AimGuest.GetComponent<IceGuestAction>();
                // Each customer-targeted leg restarts the sting countdown at half a second.
                HitTime = 0.5f;
            }
            else
            {
                AttackGuest = false;
            }
        }

        if (AttackGuest == false)
        {
            bool MoveOn = false;
            // Points inside the rectangle spanned by MoveRange[0] and MoveRange[1] are resampled
            // until one lies more than 500 units from StartPos.
            while (MoveOn == false)
            {
                NowMovePos = new Vector2(Random.Range(MoveRange[0].x, MoveRange[1].x), Random.Range(MoveRange[0].y, MoveRange[1].y));
                MoveDis = Vector2.Distance(StartPos, NowMovePos);       // 显式设置一下目的地和起点的距离
                if (MoveDis > 500)
                {
                    MoveOn = true;
                }
            }
        }

        // Both kinds of leg restart from zero progress and the looping move animation.
        NowMoveDis = 0;

        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
    }


    // 方法：改变按键状态
    public void Cmd_ChangeHoldingAnimation()
    {
        // This runs at each completed animation loop and re-applies the sting or move loop
        // according to Hit.
        if (Hit)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "蛰人", true);
        }
        else
        {
            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
        }
    }

    // 命令：杀死水母
    public void Cmd_ButtonDown_Kill()
    {
        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Jellyfish_Kill);
        Destroy(gameObject);
    }
}
