/*
 * Moves a jellyfish around a UI area and sometimes sends it to sting a guest. Cmd_MovePosConfirm
 * picks each leg, either toward a random guest whose TopLineActive is true or to a random far
 * point. Update moves the jellyfish along the leg by distance covered. On reaching a guest it
 * plays the sting loop and, once HitTime runs out, sets that guest's GuestPhase to 2;
 * Cmd_ButtonDown_Kill removes the jellyfish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class JellyFishActicon : MonoBehaviour
{
    [Tooltip("移动范围")]
    public List<Vector2> MoveRange;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    public float MoveDis;
    public float NowMoveDis;


    [Tooltip("水母的UI坐标系")]
    public RectTransform JellyfishRect;
    public Vector2 StartPos;
    [Tooltip("当前要移动到的位置")]
    public Vector2 NowMovePos;

    [Tooltip("蜇人的几率")]
    public float HurtPersent;
    [Tooltip("盯上的客人")]
    public RectTransform GuestUnit;
    public GuestAction GuestInfo;

    [Tooltip("准备蜇人")]
    public bool Hit;
    [Tooltip("蜇人的时间")]
    public float HitTime;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    public AudioClip Jellyfish_Kill;

    // Start is called before the first frame update
    void Start()
    {
        Cmd_MovePosConfirm();
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry Track) {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (GuestUnit != null)
        {
            // Gives up on a guest whose TopLineActive has turned false and picks a new leg
            // straight away.
            if (GuestInfo.TopLineActive == false)
            {
                Cmd_MovePosConfirm();
                return;
            }

            // Aims 180 units above the guest and recomputes the leg length from StartPos each
            // frame, so the jellyfish follows a moving guest.
            NowMovePos = GuestUnit.anchoredPosition;
            NowMovePos.y += 180;
            MoveDis = Vector2.Distance(StartPos, NowMovePos);
            
        }
        if (NowMoveDis < MoveDis)
        {
            // Progress is measured in distance, not time: a 600-unit leg at MoveSpeed 300 takes 2
            // seconds.
            NowMoveDis += MoveSpeed* Time.deltaTime;
        }
        else
        {
            if (GuestInfo != null)
            {
                if ( Hit == false)
                {
                   
                    Hit = true;
                    CurrectSpine.AnimationState.SetAnimation(0, "蛰人", true);
                }
                HitTime -= Time.deltaTime;
                if (HitTime <= 0)
                {
                    // Reached after HitTime of stinging at the guest, which Cmd_MovePosConfirm
                    // sets to 0.5 s.
                    GuestInfo.GuestPhase = 2;
                    Hit = false;
                }
            }
            else
            {
                Cmd_MovePosConfirm();
            }

        }

     

        // Lerp clamps the ratio, so a NowMoveDis past MoveDis leaves the jellyfish on its target.
        JellyfishRect.anchoredPosition = Vector2.Lerp(StartPos, NowMovePos, NowMoveDis / MoveDis);
    }

    public void Cmd_MovePosConfirm()
    {
        GuestUnit = null;
        GuestInfo = null;
        StartPos = JellyfishRect.anchoredPosition;
        bool CanHit = false;
        //投掷评分
        if (Random.Range(0f, 100f) < HurtPersent)
        {
            CanHit = true;
        }
        if (CanHit == true)
        {
            List<GameObject> CanHitGuestList = new List<GameObject>();
            foreach (GameObject Guest in PlayerDataManager.Instance.GuestList)
            {
                // This local hides the GuestInfo field, which is why the chosen guest is stored
                // through this.GuestInfo.
                GuestAction GuestInfo = Guest.GetComponent<GuestAction>();
                if (GuestInfo.TopLineActive == true)
                {
                    CanHitGuestList.Add(Guest);
                }
            }

            if (CanHitGuestList.Count > 0)
            {
                //需要蜇的客人
                GameObject NeedHitObj = CanHitGuestList[Random.Range(0, CanHitGuestList.Count)];
                GuestUnit = NeedHitObj.GetComponent<RectTransform>();
                this.GuestInfo = NeedHitObj.GetComponent<GuestAction>();
                HitTime = 0.5f; 
            }
            else
            {
                CanHit = false;
            }         
        }

        if (CanHit == false)
        {
            bool CanMove = false;
            // Retries until a point more than 500 units from the start turns up. MoveRange must be
            // able to hold such a point, or the loop never ends.
            while (CanMove == false)
            {
                NowMovePos = new Vector2(Random.Range(MoveRange[0].x, MoveRange[1].x), Random.Range(MoveRange[0].y, MoveRange[1].y));
                MoveDis = Vector2.Distance(StartPos, NowMovePos);
                if (MoveDis > 500)
                {    
                    CanMove = true;
                }
            }
        }

        NowMoveDis = 0;
        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Runs on every Complete and restarts whichever loop matches Hit.
        if (Hit == true)
        {
            CurrectSpine.AnimationState.SetAnimation(0, "蛰人", true);
        }
        else
        {
            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
        }
    }

    public void Cmd_ButtonDown_Kill()
    {
        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(Jellyfish_Kill);
        GameObject.Destroy(this.gameObject);
    }
}
