/*
 * Drives the flipping and penalty speed of an EventUnit_AutoChange each frame, with a long-press
 * bonus that grows with the linked upgrade level. Start stores the component's speeds as bases,
 * loads the cover and press events, and sets SkillLv to the upgrade's NowLv minus LvUpDelay, at
 * least 0. Update rebuilds the speeds from the bases and adds the press, mode and cover bonuses.
 * It then multiplies the speed by kCount, which becomes 2 while pressing at the upgrade's maximum
 * level.
 */
using UnityEngine;
using UnityEngine.EventSystems;
//海神加速按钮
public class Lvup_AutoChangeSpeedUp_SeaGod : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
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
    [Header("额外强化项关联部分————————————————")]
    [Tooltip("金哥掌控烤台事件")]
    public PremiseEventInfo BBQCoverEvent;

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
        // Reset first so SkillLv is 0 when the upgrade is not found or QuestData_Calculator is
        // absent.
        SkillLv = 0;
        //得到速度参考值
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;
        //加载事件
        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
        BBQCoverEvent.Cmd_LoadEvent();
        PressEvent.Cmd_LoadEvent();
        //关联升级项
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //这个升级项会在游戏开始就保持激活状态，当下单低于升级等级时，会失去效果
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            //不允许是负值
            if (value < 0)
            {
                value = 0;
            }
            // Level 0 does not turn pressing off here; SkillLv 0 still grants SkillRate_Base on a
            // long press.
            SkillLv = value;
        }
    }
    private void Update()
    {
        float tempSpeed = BaseSpeed;
        float tempPunishSpeed = BasePunishSpeed;

        //波塞冬2代特殊设定，以前的层数用法可以用在这里，不影响别人
        float kCount = 1;


        //速率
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
                    // SkillRate_Base 1, SkillLv 2 and SkillRatePerLv 0.5 add 2 to the speed.
                    tempSpeed += SkillRate_Base + SkillLv * SkillRatePerLv;

                    if (QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.PlayerMode == 1)
                    {
                        tempSpeed++;
                    }

                    //波塞冬2代的加速，升到满足时，与短期被动继续加速
                    if (CurrectLvUpInfo != null && CurrectLvUpInfo.NowLv == CurrectLvUpInfo.MaxLv)
                    {
                        kCount++;
                    }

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
            // The press event is cleared on release, on leaving the zone and with no active item.
            PressEvent.PremiseEvent.Active = false;
            Timer = 0;
        }


        //金币模式的加速，与活动无关
        if (QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.PlayerMode == 1)
        {
            tempSpeed += 0.1F;
        }

        if (BBQCoverEvent.PremiseEvent.Active)
        {
            tempSpeed += 1.3F;
            tempPunishSpeed -= 0.5F;
        }
        // The multiplier applies to the mode and cover bonuses as well, and neither result is
        // clamped before being written.
        CurrectAutoChange.ChangeSpeed = tempSpeed * kCount;
        CurrectAutoChange.PunishSpeed = tempPunishSpeed;
    }
}
