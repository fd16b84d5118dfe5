/*
 * Drives the flipping and penalty speed of an EventUnit_AutoChange from two upgrades. Start stores
 * the component's speeds as bases and loads the press event. The first upgrade turns on the long
 * press and sets SkillLv, and the second sets Skill2Lv. Update adds a passive Skill2Lv bonus every
 * frame. While the left button is held in the zone over an active item for more than 0.3 seconds,
 * it adds a SkillLv-scaled press bonus. It then writes the speed back and passes the penalty speed
 * on unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
//深海鱿鱼类的加速度，在2代用时候，被动效果会更基础
public class Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID2;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo2;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay2;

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
        // SkillLv is reset so it is 0 when the first upgrade is not found; Skill2Lv keeps its
        // Inspector value when the second is not found.
        SkillLv = 0;
        //得到速度参考值
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;
        //关联升级项
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                int value = CurrectLvUpInfo.NowLv - LvUpDelay;
                //不允许是负值
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 0)
                {
                    Active = true;
                }
                // SkillLv takes the clamped level whether or not it is above 0, but only a
                // positive level sets Active.
                SkillLv = value;
            }

            // The second upgrade is looked up even when the first was not found.
            CurrectLvUpInfo2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID2);
            if (CurrectLvUpInfo2 == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID2);
                return;
            }
            int value02 = CurrectLvUpInfo2.NowLv - LvUpDelay2;
            //不允许是负值
            if (value02 < 0)
            {
                value02 = 0;
            }
            Skill2Lv = value02;
        }
    }
    private void Update()
    {
        float tempSpeed = BaseSpeed;
        float tempPunishSpeed = BasePunishSpeed;

        //波塞冬2代特殊设定，以前的层数用法可以用在这里，不影响别人
        float kCount = 1;
        // The passive bonus applies with or without Active: Skill2Lv 3 and Skill2RatePerLv 0.2 add
        // 0.6 to the base speed.
        tempSpeed += Skill2Lv * Skill2RatePerLv;
        Debug.LogError(gameObject.name + "速度提升" + Skill2Lv * Skill2RatePerLv);
        // When Active is false, Timer and the press event keep their last values, since neither is
        // reset on this path.
        if (Active)
        {
            if (Input.GetMouseButton(0) && MouseInZone)
            {
                //快速翻炸，需要判断肉与肉饼是否碰撞
                bool able = false;
                //判断是否有任意一块肉饼在这个区域判断；
                foreach (AutoChangeLogic autoChangeLogic in CurrectAutoChange.AutoChangeList)
                {
                    if (autoChangeLogic.ChangeEvent.Active)
                    {
                        able = true;
                        break;
                    }

                }

                if (able)
                {
                    Timer += Time.deltaTime;
                    if (Timer > 0.3F)//短暂延迟长按
                    {
                        PressEvent.PremiseEvent.Active = true;
                        Debug.LogError(gameObject.name + "触发长按，加速炸东西");
                        // SkillRate_Base 1, SkillLv 2 and SkillRatePerLv 0.5 add 2 on top of the
                        // passive bonus.
                        tempSpeed += SkillRate_Base + SkillLv * SkillRatePerLv;
                        //lv等级逻辑会影响长按速度
                        UI_MouseSpatula.Instance.TouchHold = 0.1F;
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
                PressEvent.PremiseEvent.Active = false;
                Timer = 0;
            }
        }
        Debug.LogError(gameObject.name + "最终速度" + tempSpeed);
        // kCount stays 1 here, so the speed is written as computed and the penalty speed is the
        // stored base.
        CurrectAutoChange.ChangeSpeed = tempSpeed * kCount;
        CurrectAutoChange.PunishSpeed = tempPunishSpeed;
    }
}
