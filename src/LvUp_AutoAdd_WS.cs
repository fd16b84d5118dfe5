/*
 * Presses a transport button and a serialized button on a fixed cycle once an upgrade level minus
 * LvUpDelay is positive. It fires whenever the In inventories' capacity for one item exceeds their
 * stock plus the Out inventories' count of another item. Start and Cmd_RefreshLvUpInfo fetch the
 * upgrade entry while a WorkShop_Manager instance exists and can only set Action to true. Update
 * does nothing until Action is set; then it collects matching inventories once and checks stock
 * each time HoldTimer reaches HoldTime.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using System.Linq;

/// <summary>
/// 等级提升后，可以开始自动添加补充物品
/// </summary>
public class LvUp_AutoAdd_WS : LvUpUnit
{
    #region 外部参数
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否触发")]
    public bool Action;
    [Tooltip("触发周期时间")]
    public float HoldTime;
    [Tooltip("触发周期计时器")]
    public float HoldTimer;


    [Tooltip("要比对的仓库的ID——入库方")]
    public List<string> CompareInventory_In_ID;
    [Tooltip("要比对的物品的ID——入库方")]
    public string CompareItemID_In;
    [Tooltip("要比对的物品的数量——入库方")]
    public List<EventUnit_Inventory> CompareInventory_In;
    
    [Tooltip("要比对的仓库的ID——出库方")]
    public List<string> CompareInventory_Out_ID;
    [Tooltip("要比对的物品的ID——出库方")]
    public string CompareItemID_Out;
    [Tooltip("要比对的物品的数量——出库方")]
    public List<EventUnit_Inventory> CompareInventory_Out;

    public bool Able;

    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;
    [Tooltip("对应的序列化按钮")]
    public EventUnit_SerializationAction CurrectSerialization;

    #endregion

    #region 内部参数
    /// <summary>
    /// Set after the one-time inventory lookup, so later frames reuse the filled lists.
    /// </summary>
    bool GetCurrectInventory;
    #endregion

    private void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            //请求升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //计算减去延迟后的等级
            int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (finalLv < 0)
                finalLv = 0;
            // Any positive remainder enables the cycle: NowLv 2 with LvUpDelay 1 gives 1. The
            // clamp to zero above does not change that outcome.
            if (finalLv > 0)
                Action = true;
        }
    }

    private void Update()
    {
        if (Action)
        {
            // The lookup waits for Action, so the lists are filled from GlobalInventory as it
            // stands on the first active frame and appended to any inspector entries.
            if (!GetCurrectInventory)
            {
                foreach (var Inventory in GlobalInventory.Instance.InventoryList)
                {
                    if (CompareInventory_In_ID.Contains(Inventory.InventoryID))
                        CompareInventory_In.Add(Inventory);

                    if (CompareInventory_Out_ID.Contains(Inventory.InventoryID))
                        CompareInventory_Out.Add(Inventory);
                }

                GetCurrectInventory = true;
            }


            // The cycle length is plain seconds with no level scaling, and the reset to zero drops
            // any overshoot past HoldTime.
            HoldTimer += Time.deltaTime;
            if (HoldTimer >= HoldTime)
            {
                HoldTimer = 0;

                Able = false;

                //进行计算
                #region 入库方
                int HaveItemCount = 0;
                int MaxItemCount = 0;
                foreach (var item in CompareInventory_In)
                {
                    // Inventories flagged UnableUse add neither stock nor capacity; the Out side
                    // is summed without that filter.
                    if (!item.UnableUse)
                    {
                        var itemData = item.Cmd_SearchCurrectItem(CompareItemID_In);
                        {
                            HaveItemCount += itemData.Count;
                            MaxItemCount += itemData.MaxCount;
                        }
                    }

                }
                #endregion

                #region 出库方
                int SpaceItemCount = 0;
                foreach (var item in CompareInventory_Out)
                {
                    var itemData = item.Cmd_SearchCurrectItem(CompareItemID_Out);
                    {
                        SpaceItemCount += itemData.Count;
                    }
                }
                #endregion

                // Usable In stores with MaxCount 20 and Count 12, plus 5 in Out, give 3 and fire;
                // 8 in Out gives 0 and skips the cycle.
                if (MaxItemCount - HaveItemCount - SpaceItemCount > 0)
                    Able = true;

                //激活-------------
                if (Able)
                {
                    //单次按钮
                    if (CurrectOut != null && CurrectOut.AbleUse && CurrectOut.LeftCount <= 0)
                    {
                        if (CurrectOut.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);
                        }
                        // Loading ActiveCount into LeftCount is the press, and the check above
                        // limits it to an idle, usable button; the serialized button below is
                        // pressed on every firing cycle.
                        CurrectOut.LeftCount = CurrectOut.ActiveCount;
                    }
                    //序列化按钮
                    if (CurrectSerialization != null)
                    {
                        CurrectSerialization.Cmd_ButtonDown_Active();
                    }
                }

            }
        }
    }

    /// <summary>
    /// Runs the same level check as Start but never clears Action, and an already active helper
    /// keeps its collected inventories and timer.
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
                return;
            }

            //计算减去延迟后的等级
            int finalLv = CurrectLvUpInfo.NowLv - LvUpDelay;

            if (finalLv < 0)
                finalLv = 0;
            if (finalLv > 0)
                Action = true;
        }
    }
}
