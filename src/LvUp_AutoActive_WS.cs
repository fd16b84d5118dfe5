/*
 * Clicks a serialized action on a fixed period once an upgrade level minus LvUpDelay is above
 * zero. Start and Cmd_RefreshLvUpInfo read the upgrade entry while a WorkShop_Manager instance
 * exists and only ever turn Actice on. Update counts time and fires ClickEvent each time the
 * period elapses while CurrectUnit is active.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// 等级提升后，可以开始自动启用某东海滴东西
/// </summary>
public class LvUp_AutoActive_WS : LvUpUnit
{
    #region 外部参数
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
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
    #endregion

    private void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if(CurrectLvUpInfo == null)
            {
                return;
            }

            //计算减去延迟后的等级
            int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (finalLv < 0)
                finalLv = 0;
            if (finalLv > 0)
                Actice = true;
        }
    }

    private void Update()
    {
        if (Actice)
        {
            ClickDelayTimer += Time.deltaTime;
            if (ClickDelayTimer >= ClickDelay)
            {
                // The timer resets even when CurrectUnit is missing or inactive, so that period
                // passes without a click; time past ClickDelay is dropped, so with ClickDelay 1 an
                // accumulated 1.02 restarts at 0.
                ClickDelayTimer = 0f;
                if (CurrectUnit != null && CurrectUnit.activeSelf)
                {
                    ClickEvent.Cmd_ButtonDown_Active();
                }
            }
        }
    }

    /// <summary>
    /// Re-reads the level without touching the timer; as in Start, a level that falls back to zero
    /// leaves Actice true.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                return;
            }

            //计算减去延迟后的等级
            int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (finalLv < 0)
                finalLv = 0;
            if (finalLv > 0)
                Actice = true;
        }
    }
}
