/*
 * Presses a serialized action on a fixed cycle once the linked upgrade is high enough. Start sets
 * Actice when the upgrade's NowLv minus LvUpDelay is above zero. Update then adds frame time to
 * ClickDelayTimer. Each time the timer reaches ClickDelay, Update resets it and calls
 * Cmd_ButtonDown_Active on ClickEvent, but only if CurrectUnit exists and is itself active.
 */
using System.Numerics;
using UnityEngine;
//章鱼哥2代的升级，鱼灯需要，所以这个时机就设为无限时间了
public class LvUp_AutoActive : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    
    [Header("章鱼哥自动补货关联部分————————————————")]
    [Tooltip("要自动点击的序列化脚本")]
    public EventUnit_SerializationAction ClickEvent;
    public GameObject CurrectUnit;
    [Tooltip("是否激活")]
    public bool Actice;
    [Tooltip("点击周期")]
    public float ClickDelay;
    [Tooltip("点击周期计时器")]
    public float ClickDelayTimer;
    private void Start()
    {
        //关联升级项
        if (QuestData_Calculator.Instance != null)
        {
            //这个升级项会在游戏开始就保持激活状态，当下单低于升级等级时，会失去效果
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            //不允许是负值
            if (value < 0)
            {
                value = 0;
            }
            if (value > 0)
            {
                Actice = true;
            }
        }
    }
    private void Update()
    {
        if (Actice)
        {
            ClickDelayTimer += Time.deltaTime;
            // With ClickDelay 2 at 60 frames per second the timer reaches 2 after about 120
            // frames; resetting to 0 instead of subtracting drops the leftover fraction.
            if (ClickDelayTimer >= ClickDelay)
            {
                ClickDelayTimer = 0;
                //点击
                //场上有别人的物品，且物品是激活状态，那么就触发他
                if (CurrectUnit != null && CurrectUnit.activeSelf)
                {
                    ClickEvent.Cmd_ButtonDown_Active();
                }
            }

        }
    }
}
