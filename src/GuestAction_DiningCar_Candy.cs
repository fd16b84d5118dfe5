/*
 * Gives some dining-car guests a candy. In a scene whose name contains "DiningCarScene", about
 * half of the guests get one, though never those of guest type 17 or 18. The icon shows while the
 * guest waits in phase 1 and is lost once the wait passes TargetTimeRate of KeepTime. If the order
 * is completed in time, the candy-in event is switched on and EventCenter is told; the outcome is
 * settled only once per guest.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GuestAction_DiningCar_Candy : MonoBehaviour
{
    [Tooltip("获取客人的计时器")]
    public GuestAction_UI_Timer GuestTimer;
    [Tooltip("此客人是否有糖果")]
    public bool HaveCandy;
    [Tooltip("糖果图标")]
    public GameObject CandyIcon;
    public List<Vector2> RangePos;
    [Tooltip("糖果入库事件")]
    public PremiseEventInfo CandyAbleEvent;
    [Tooltip("糖果入库事件")]
    public PremiseEventInfo CandyInEvent;
    public GameObject CandyMovePos;


    [Tooltip("在多少时间比例内完成订单可以得到糖果")]
    public float TargetTimeRate;
    [Tooltip("当前的时间比例")]
    float NowTimeRate;
    [Tooltip("已经执行了激活")]
    bool BeenActive;
    void Start()
    {
        CandyIcon.SetActive(false);

        if (SceneManager.GetActiveScene().name.Contains("DiningCarScene"))
        {
            // The integer range covers 0 to 99, so 50 of the 100 values pass.
            if (Random.Range(0, 100) < 50)
            {
                HaveCandy = true;
            }
            
            if (GuestTimer.Owner.CurrectGuestInfo.GuestType == 17 || GuestTimer.Owner.CurrectGuestInfo.GuestType == 18)
            {
                HaveCandy = false;
            }
        }


        if (HaveCandy == true)
        {
            CandyAbleEvent.Cmd_LoadEvent();
            CandyInEvent.Cmd_LoadEvent();
            CandyInEvent.PremiseEventStatus = true;
            // Places the icon a third of the way between the two points: going from (0,0) to
            // (90,30) gives (29.7, 9.9).
            CandyIcon.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(RangePos[0], RangePos[1], 0.33f);
            CandyMovePos = GameObject.Find("糖果入库位置");
        }
    }

    void Update()
    {
        //界面中开启糖果效果
        if (HaveCandy == true && BeenActive == false)
        {
            if (GuestTimer.Owner.GuestPhase == 1 && GuestTimer.Owner.TopLineActive == true)
            {
                CandyIcon.SetActive(true);
                //判定客人计时器
                NowTimeRate = GuestTimer.Owner.Timer / GuestTimer.Owner.KeepTime;
                // With KeepTime 20 and TargetTimeRate 0.5, a Timer of 11 gives 0.55, and the candy
                // is lost.
                if (NowTimeRate > TargetTimeRate)
                {
                    CandyIcon.SetActive(false);
                    HaveCandy = false;
                }
            }
          
            //客人点单或成功结束后
            if (CandyIcon.activeSelf == true && GuestTimer.Owner.GuestPhase != 1 )
            {
                //客人点单成功，并且事件允许糖果出现
                if(GuestTimer.Owner.OrderComplete == true && NowTimeRate <= TargetTimeRate && CandyAbleEvent.PremiseEvent.Active == true)
                {
                    CandyMovePos.transform.position = GuestTimer.Owner.transform.position;
                    CandyInEvent.PremiseEvent.Active = CandyInEvent.PremiseEventStatus;
                    EventCenter.Instance.ChangeEvent.Invoke();
                }

                CandyIcon.SetActive(false);
                // This is set whether or not the candy was earned, so the check never runs again.
                BeenActive = true;
            }
        }
    }
}
