/*
 * Sets the speeds of an EventUnit_AutoChange each frame from base speeds captured in Start plus
 * hold, cooker-type and cover-event bonuses. Start assigns BBQCoverEvent's ID before loading it,
 * loads PressEvent and reads one upgrade level into SkillLv. There is no Active flag, so the hold
 * boost works at any level. Update builds local speed values and writes both back at the end.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

/// <summary>
/// 等级提升后，锈罗曼的婴儿炸弹加速
/// </summary>
public class Lvup_AutoChangeSpeedUp_SeaGod_WS : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region 外部参数
    #region 海神掌控部分

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion
    #region 基础速度部分

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的自动化脚本")]
    public EventUnit_AutoChange CurrectAutoChange;

    [Tooltip("基础速度")]
    public float BaseSpeed;
    [Tooltip("基础惩罚速度")]
    public float BasePunishSpeed;

    public bool Active;

    [Tooltip("技能的基础速度")]
    public float SkillRate_Base;
    [Tooltip("技能的等级")]
    public int SkillLv;
    [Tooltip("每级额外加速多少")]
    public float SkillRatePerLv;

    [Tooltip("鼠标是否在范围内")]
    public bool MouseInZone;

    public float Timer;

    public AudioClip ActiveSound;
    [Tooltip("按压肉饼事件")]
    public PremiseEventInfo PressEvent;
    #endregion 

    #region 额外强化部分

    [Header("额外强化项关联部分————————————————")]
    [Tooltip("金哥掌控烤台事件")]
    public PremiseEventInfo BBQCoverEvent;
    #endregion

    #endregion
    public void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }

    private void Start()
    {
        SkillLv = 0;

        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;

        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";

        BBQCoverEvent.Cmd_LoadEvent();
        PressEvent.Cmd_LoadEvent();

        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo != null)
            {
                //计算减去延迟后的等级 
                int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (finalLv < 0)
                    finalLv = 0;
                
                // A missing entry or workshop manager leaves SkillLv at 0, so a hold still adds
                // SkillRate_Base.
                SkillLv = finalLv;

            }
        }
    }

    private void Update()
    {        
        float BaseSpeed_Final = BaseSpeed;
        float BasePunishSpeed_Final = BasePunishSpeed;

        float RateSpeed_Final = 1f;

        //T1-海神掌控---------
        if (Input.GetMouseButton(0) && MouseInZone)
        {
            bool EatAble = false;
            foreach (var item in CurrectAutoChange.AutoChangeList)
            {
                if (item.ChangeEvent.Active == true)
                {
                    EatAble = true;
                    break;
                }
            }

            if (EatAble)
            {
                Timer += Time.deltaTime;
                // After 0.3 seconds of holding, the bonus applies on each frame: BaseSpeed 1,
                // SkillRate_Base 0.5, SkillLv 2 and SkillRatePerLv 0.25 give 2.0.
                if (Timer > 0.3f)
                {
                    PressEvent.PremiseEvent.Active = true;

                    BaseSpeed_Final += SkillRate_Base + SkillLv * SkillRatePerLv;

                    //bbq升级
                    if (WorkShop_Manager.Instance != null && WorkShop_Manager.Instance.NowSelectCookerType == 1)
                    {
                        BaseSpeed_Final += 1f;
                    }
                        
                    //锈化值实行//完全锈化
                    if (CurrectLvUpInfo!=null && CurrectLvUpInfo.NowLv == CurrectLvUpInfo.MaxLv)
                    {
                        // Compares the raw NowLv, not the delayed level, with MaxLv. A full level
                        // doubles the final speed, because the rate multiplies the whole sum,
                        // cover bonus included.
                        RateSpeed_Final += 1f;
                    }

                    UI_MouseSpatula.Instance.TouchHold = 0.1f;
                }

            }
            else
            {
                // Losing the cooking condition resets the timer and clears PressEvent, as releasing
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


        //--金哥速度系数.
        if (WorkShop_Manager.Instance != null && WorkShop_Manager.Instance.NowSelectCookerType == 1)
        {
            // Cooker type 1 adds 0.1 on every frame, held or not; during a hold it also gets the
            // extra 1 above.
            BaseSpeed_Final += 0.1f;
        }


        //----------
        if (BBQCoverEvent.PremiseEvent.Active)
        {
            BaseSpeed_Final += 1.3f;
            BasePunishSpeed_Final -= 0.5f;
        }

        // Continuing the example at cooker type 1 and full level: 2.0 + 1 + 0.1 = 3.1, and times 2
        // gives 6.2 for ChangeSpeed.
        CurrectAutoChange.ChangeSpeed = BaseSpeed_Final * RateSpeed_Final;
        // The punish speed is written without a floor here, so with the cover active it is
        // BasePunishSpeed minus 0.5 as it stands.
        CurrectAutoChange.PunishSpeed = BasePunishSpeed_Final;
    }
}
