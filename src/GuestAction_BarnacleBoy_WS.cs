/*
 * Variant of GuestAction_BarnacleBoy for the workshop. It takes its mode from
 * WorkShop_Manager.NowSelectCookerType instead of the player mode. It pairs only with the partner
 * whose object name ends in the same number as this object's. The once-only wait scaling and the
 * phase-2 linking work as in the base class.
 */
using Sandy;
using UnityEngine;

public class GuestAction_BarnacleBoy_WS : GuestAction_BarnacleBoy
{

    [Tooltip("是否找到美人鱼战士的脚本逻辑")]
    [HideInInspector]
    bool Find;
    void Start()
    {

        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }

        // Only a NowSelectCookerType of 1 selects the _Type01 values; every other value uses
        // _Type00.
        if (WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            KeepTimeRate = KeepTimeRate_Type00;
            EatingTime = EatingTime_Type00;
        }
        else
        {
            KeepTimeRate = KeepTimeRate_Type01;
            EatingTime = EatingTime_Type01;
        }




    }

    // Update is called once per frame
    void Update()
    {
        if (!KeepTimeConfirm)
        {
            KeepTimeConfirm = true;
            CurrectGuestAction.BaseKeepTime = CurrectGuestAction.BaseKeepTime * KeepTimeRate;

        }






        if (!Find && MermaidManLogic == null)
        {
            // Takes the fourth '_'-separated piece of this object's name. For example, "a_b_c_7"
            // yields "7", which is appended to the partner's name. A name with fewer than three
            // underscores makes tempname[3] throw IndexOutOfRangeException.
            string[] tempname = gameObject.name.Split("_");
            string Checknumber = tempname[3];
            if (GameObject.Find("WS_顾客预制体_美人鱼战士(Clone)_" + Checknumber) != null)
            {
                MermaidManLogic = GameObject.Find("WS_顾客预制体_美人鱼战士(Clone)_" + Checknumber).GetComponent<GuestAction_MermaidMan>();
                Find = true;
            }
           
        }


        if (MermaidManLogic != null)
        {
            if (CurrectGuestAction.GuestPhase == 2 && MermaidManLogic.CurrectGuestAction.GuestPhase != 2)
            {
                MermaidManLogic.CurrectGuestAction.GuestPhase = 2;
            }
        }
        // Find with a now-null reference means the paired partner was destroyed, so this guest is
        // sent to phase 2 as well.
        if (MermaidManLogic == null && Find)
        {
            if (CurrectGuestAction.GuestPhase != 2)
            {
                CurrectGuestAction.GuestPhase = 2;
            }

        }


    }
}
