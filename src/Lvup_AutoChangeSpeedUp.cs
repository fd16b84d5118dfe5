/*
 * Sets the flipping speed and penalty speed of an EventUnit_AutoChange every frame from upgrades,
 * the player mode, a long press and a premise event. Start records the component's current speeds
 * as bases and loads the cover event under a fixed ID. The first upgrade or PlayerMode 1 turns on
 * pressing, and the second upgrade raises the base speed and lowers the base penalty. Update
 * starts from those bases, adds the bonuses that apply, clamps the results and writes them back.
 * Any speed set on the component elsewhere is therefore replaced each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
//海神一代的加速
public class Lvup_AutoChangeSpeedUp : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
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
    public string CurrectLvUpInfoID_2;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo_2;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay_2;

    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的自动化脚本")]
    public EventUnit_AutoChange CurrectAutoChange;
    [Tooltip("基础速度")]
    public float BaseSpeed;
    [Tooltip("基础惩罚速度")]
    public float BasePunishSpeed;
    public bool Active;
    public bool MouseInZone;//鼠标是否在区域内
    public float Timer;
    public AudioClip ActiveSound;
    [Tooltip("按压肉饼事件")]
    public PremiseEventInfo PressEvent;

    [Header("额外强化项关联部分————————————————")]
    [Tooltip("金哥掌控烤台事件")]
    public PremiseEventInfo BBQCoverEvent;
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        MouseInZone = true;
    }
    public virtual void OnPointerExit(PointerEventData eventData)
    {
        MouseInZone = false;
    }
    private void Start()
    {
        //得到速度参考值
        BaseSpeed = CurrectAutoChange.ChangeSpeed;
        BasePunishSpeed = CurrectAutoChange.PunishSpeed;
        // The ID is assigned in code before loading, so any ID set in the Inspector is replaced.
        BBQCoverEvent.PremiseEventID = "金哥掌控烤肉台";
        BBQCoverEvent.Cmd_LoadEvent();
        //关联升级项
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo != null)
            {
                int value = CurrectLvUpInfo.NowLv - LvUpDelay;
                //不允许是负值
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 0)
                {
                    Active =true;
                    PressEvent.Cmd_LoadEvent();
                }
            }


            // PlayerMode 1 turns pressing on even when the first upgrade is not found or its level
            // is too low.
            if (QuestData_Calculator.Instance.PlayerMode == 1)
            {
                Active =true;
                PressEvent.Cmd_LoadEvent();
            }
            CurrectLvUpInfo_2 = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID_2);
            if (CurrectLvUpInfo_2 != null)
            {
                int value = CurrectLvUpInfo_2.NowLv - LvUpDelay_2;
                //不允许是负值
                if (value < 0)
                {
                     value = 0;
                }
                if (value > 0)
                {
                    // A level of 3 above the delay adds 0.3 to the base speed and takes 0.15 off
                    // the base penalty speed.
                    BaseSpeed += 0.1F * value;
                    BasePunishSpeed -= 0.05F * value;
                }
            }
        }
    }
    private void Update()
    {
        float tempSpeed = BaseSpeed;
        float tempPunishSpeed = BasePunishSpeed;
        //按压速度
        if ( Active)
        {
            // A press counts only while the left button is held and the pointer is inside this
            // object's zone, as tracked by the pointer handlers above.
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
                    // The bonus starts once more than 0.3 seconds have built up; Timer keeps
                    // rising while held and drops to 0 when the press ends or no item is active.
                    if (Timer > 0.3F)//短暂延迟长按
                    {
                        PressEvent.PremiseEvent.Active = true;
                        // The press adds 1 to the speed, or 2 in PlayerMode 1, on top of the 0.1
                        // mode bonus below.
                        tempSpeed++;//按压加翻速度
                        if (QuestData_Calculator.Instance.PlayerMode == 1)
                        {
                            tempSpeed++;//按压加翻速度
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
                PressEvent.PremiseEvent.Active = false;
                Timer = 0;
            }
        }
        //金币模式的加速，与活动无关
        if (QuestData_Calculator.Instance != null && QuestData_Calculator.Instance.PlayerMode == 1)
        {
            tempSpeed += 0.1F;
        }

            // Checked whether or not Active is set: the cover event adds 1.3 to the speed and
            // takes 0.5 off the penalty.
            if (BBQCoverEvent.PremiseEvent.Active)
            {
                tempSpeed += 1.3F;
                tempPunishSpeed -= 0.5F;
            }
        // A non-positive speed falls back to 1; a punish speed stops at 0. A base punish speed of
        // 0.4 with the cover event gives -0.1, which becomes 0.
        if (tempSpeed <=0)
        {
            tempSpeed = 1;
        }
        if(tempPunishSpeed <=0)
        {
            tempPunishSpeed = 0;
        }
        CurrectAutoChange.ChangeSpeed = tempSpeed;
        CurrectAutoChange.PunishSpeed = tempPunishSpeed;
    }
}
