/*
 * Drives the speeds of an EventUnit_AutoChange from two upgrade levels and a press-and-hold
 * gesture. Start loads PressEvent and captures the unit's current ChangeSpeed and PunishSpeed as
 * bases. It then reads both upgrade entries: the first enables the hold boost and sets its level,
 * and the second sets a flat per-level bonus. Every frame, Update rebuilds the speed from those
 * bases and writes it back, so a speed set elsewhere is replaced on the next Update.
 * Cmd_RefreshLvUpInfo re-reads both levels without recapturing the bases.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

/// <summary>
/// 等级提升后，海神岩插件——速度小平板，曲房加速（+慢触手），和海岩管同时预支
/// </summary>
public class Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid_WS : LvUpUnit, IPointerEnterHandler, IPointerExitHandler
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
    #region 以太预支部分

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID2;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo2;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay2;

    #endregion
    #region 速度小平板部分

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

    [Tooltip("技能2的等级")]
    public int Skill2Lv;
    [Tooltip("技能2每级额外加速多少")]
    public float Skill2RatePerLv;
    [Tooltip("鼠标是否在范围内")]
    public bool MouseInZone;

    public float Timer;

    public AudioClip ActiveSound;
    [Tooltip("按压事件")]
    public PremiseEventInfo PressEvent;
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
        PressEvent.Cmd_LoadEvent();

        SkillLv = 0;

        // These reads must happen before the first Update, which replaces the unit's speeds with
        // values built from them; working from local copies keeps the boosts from accumulating.
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;

        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                //计算减去延迟后的等级 
                int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (finalLv < 0)
                    finalLv = 0;
                if (finalLv > 0)
                    Active = true;

                // SkillLv takes the clamped level even when it is zero, so a refresh can lower it,
                // while Active stays on once set.
                SkillLv = finalLv;
            }

            CurrectLvUpInfo2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID2);

            if (CurrectLvUpInfo2 == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID2);
                // A missing second entry ends Start here; the first entry's results are already
                // stored by then.
                return;
            }
            else
            {
                //计算减去延迟后的等级 
                int finalLv2 = CurrectLvUpInfo2.NowLv - LvUpDelay2;

                if (finalLv2 < 0)
                    finalLv2 = 0;

                // The second level has no activation threshold; any positive value raises the base
                // speed on every frame through Skill2RatePerLv.
                Skill2Lv = finalLv2;
            }

        }
    }

    private void Update()
    {
        float BaseSpeed_Final = BaseSpeed;
        float BasePunishSpeed_Final = BasePunishSpeed;

        float RateSpeed_Final = 1f;

        //T2-小平板加速 -预支
        {
            // BaseSpeed 1, Skill2Lv 2 and Skill2RatePerLv 0.2 give 1.4 before any hold bonus.
            BaseSpeed_Final += Skill2Lv * Skill2RatePerLv;
            Debug.LogError(this.gameObject.name + "速度提升" + (Skill2Lv * Skill2RatePerLv));
        }

        //T1-海神掌控---------
        if (Active)
        {
            // A hold needs the left button down while the pointer is over this object, as tracked
            // by the enter and exit handlers.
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
                    // The first 0.3 seconds of a hold add nothing; after that, SkillRate_Base 0.5,
                    // SkillLv 3 and SkillRatePerLv 0.1 turn the 1.4 above into 2.2 on each held
                    // frame.
                    if (Timer > 0.3f)
                    {
                        PressEvent.PremiseEvent.Active = true;
                        Debug.LogError(this.gameObject.name + "触发长按，加速炸东西");

                        BaseSpeed_Final += SkillRate_Base + SkillLv * SkillRatePerLv;
                        UI_MouseSpatula.Instance.TouchHold = 0.1f;
                    }

                }
                else
                {
                    PressEvent.PremiseEvent.Active = false;
                    Timer = 0;
                }
            }
            else
            {
                // Releasing the button or leaving the zone clears PressEvent and restarts the
                // 0.3-second wait; while Active is false, neither is touched.
                PressEvent.PremiseEvent.Active = false;
                Timer = 0;
            }
        }
        Debug.LogError(this.gameObject.name + "最终速度" + BaseSpeed_Final);

        // RateSpeed_Final stays 1 here, so the written speed equals the summed base, and the
        // punish speed passes through unchanged from Start's capture.
        CurrectAutoChange.ChangeSpeed = BaseSpeed_Final * RateSpeed_Final;
        CurrectAutoChange.PunishSpeed = BasePunishSpeed_Final;
    }


    /// <summary>
    /// Re-reads both levels but not the base speeds or PressEvent; a level that falls to zero sets
    /// SkillLv to 0 yet leaves Active set.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                //计算减去延迟后的等级
                int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (finalLv < 0)
                    finalLv = 0;
                if (finalLv > 0)
                    Active = true;

                SkillLv = finalLv;
            }


            CurrectLvUpInfo2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID2);

            if (CurrectLvUpInfo2 == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID2);
                return;
            }
            else
            {
                //计算减去延迟后的等级 
                int finalLv2 = CurrectLvUpInfo2.NowLv - LvUpDelay2;

                if (finalLv2 < 0)
                    finalLv2 = 0;

                Skill2Lv = finalLv2;
            }
        }
    }
}
