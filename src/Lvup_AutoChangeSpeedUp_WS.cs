/*
 * Adjusts an EventUnit_AutoChange's speeds each frame, building on fields and pointer handlers
 * declared in Lvup_AutoChangeSpeedUp. Start captures the unit's speeds and loads the cover event.
 * It enables the hold boost from the first upgrade level or from cooker type 1, and folds the
 * second upgrade level into the base speeds once. Update then adds hold, cooker-type and cover
 * bonuses to local copies, clamps them and writes them back.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 等级提升后，可以自动激活速度
/// </summary>
public class Lvup_AutoChangeSpeedUp_WS : Lvup_AutoChangeSpeedUp, IPointerEnterHandler, IPointerExitHandler
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }

    private void Start()
    {
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;

        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
        BBQCoverEvent.Cmd_LoadEvent();

        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if(CurrectLvUpInfo!=null)
            {
                //计算减去延迟后的等级
                int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (finalLv < 0)
                    finalLv = 0;
                if (finalLv > 0)
                {
                    Active = true;
                    // PressEvent is loaded only on paths that set Active, and this class's Update
                    // touches PressEvent only while Active.
                    PressEvent.Cmd_LoadEvent();
                }
                    
            }
            
            if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
            {
                Active = true;
                // Cooker type 1 enables the boost at any upgrade level, and it loads PressEvent a
                // second time when the level also qualified.
                PressEvent.Cmd_LoadEvent();
            }


           

            //请求升级项2
            CurrectLvUpInfo_2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID_2);

            if (CurrectLvUpInfo_2 != null)
            {
                //计算减去延迟后的等级
                int finalLv_2 = CurrectLvUpInfo_2.NowLv - LvUpDelay_2;

                if (finalLv_2 < 0)
                    finalLv_2 = 0;
                if (finalLv_2 > 0)
                {
                    // The second level is baked into the captured bases once: level 4 adds 0.4 to
                    // the speed and removes 0.2 from the punish speed.
                    BaseSpeed += 0.1f * finalLv_2;
                    BasePunishSpeed -= 0.05f * finalLv_2;
                }

            }
        }
   
    }    

    private void Update()
    {
        float BaseSpeed_Final = BaseSpeed;
        float BasePunishSpeed_Final = BasePunishSpeed;

        if (Active)
        {
            if (Input.GetMouseButton(0) && MouseInZone)
            {
                bool EatAble= false;
                foreach (var item in CurrectAutoChange.AutoChangeList)
                {
                    if(item.ChangeEvent.Active == true)
                    {
                        EatAble = true;
                        break;
                    }
                }

                if(EatAble)
                {
                    Timer += Time.deltaTime;
                    // After 0.3 seconds a hold adds a flat 1, not a level-scaled amount; cooker
                    // type 1 adds another 1, on top of the 0.1 below that applies on every frame.
                    if (Timer > 0.3f)
                    {
                        PressEvent.PremiseEvent.Active = true;

                        BaseSpeed_Final++;

                        UI_MouseSpatula.Instance.TouchHold = 0.1f;

                        if (WorkShop_Manager.Instance.NowSelectCookerType == 1)
                        {
                            BaseSpeed_Final += 1f;
                        }
                    }
                      
                }
                else
                {
                    // Having nothing cooking resets the timer and clears PressEvent, as releasing
                    // the button does.
                    PressEvent.PremiseEvent.Active = false;
                    Timer = 0;
                }
            }
            else
            {
                PressEvent.PremiseEvent.Active = false;
                Timer = 0;
            }
        }
     

        //--金哥速度系数.
        if (WorkShop_Manager.Instance != null && WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            BaseSpeed_Final += 0.1f;
        }

        // The cover event adds 1.3 to the speed and takes 0.5 from the punish speed whether or not
        // Active is set.
        if (BBQCoverEvent.PremiseEvent.Active)
        {
            BaseSpeed_Final += 1.3f;
            BasePunishSpeed_Final -= 0.5f;
        }

        // A speed at or below zero becomes 1.0; a punish speed stops at 0. Punish 0.3 minus the
        // 0.5 cover gives -0.2, which becomes 0.
        if (BaseSpeed_Final <= 0)
            BaseSpeed_Final = 1.0f;
        if (BasePunishSpeed_Final <= 0)
            BasePunishSpeed_Final = 0f;

        // A base of 1.4, held at cooker type 1 with the cover active, gives 1.4 + 1 + 1 + 0.1 +
        // 1.3 = 4.8.
        CurrectAutoChange.ChangeSpeed = BaseSpeed_Final;
        CurrectAutoChange.PunishSpeed = BasePunishSpeed_Final;
    }

}
