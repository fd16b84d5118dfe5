/*
 * Periodically presses a transport button and a serialized button when the In inventories have
 * room for one item beyond their stock plus the Out inventories' count of another item. Start
 * turns the upgrade level into a trigger rate. The first Update collects inventories from
 * GlobalInventory by ID, and each elapsed cycle sums the counts and fires the buttons. It has no
 * activation flag and no refresh hook, so it runs from the first frame at the rate Start computed.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using System.Linq;

/// <summary>
/// 等级提升后，海神岩插件
/// </summary>
public class LvUp_AutoAdd_SeaGod_WS : MonoBehaviour
{
    #region 外部参数
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的等级")]
    public int ActionLv;
    [Tooltip("触发周期速度")]
    public float HoldSpeed_Base;
    [Tooltip("触发周期速度_每级加多少")]
    public float HoldSpeed_PlusPerLv;
    [Tooltip("最终的触发周期速度")]
    public float HoldSpeed_Final;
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
    bool GetCurrectInventory;
    #endregion

    private void Start()
    {
        // ActionLv stays 0 when there is no workshop manager, no upgrade entry, or a level at or
        // below zero, so the rate falls back to HoldSpeed_Base.
        ActionLv = 0;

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
                    ActionLv = finalLv;
            }
        }

        // The rate is fixed here: HoldSpeed_Base 1 and HoldSpeed_PlusPerLv 0.5 at level 3 give
        // 2.5, which fills a HoldTime of 5 in 2 seconds.
        HoldSpeed_Final = HoldSpeed_Base + HoldSpeed_PlusPerLv * ActionLv;
    }

    private void Update()
    {

        // Matching inventories are appended to whatever the lists already hold, once, on the first
        // frame rather than in Start.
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


        // With a final rate of zero and a positive HoldTime, the timer never grows and the buttons
        // never fire.
        HoldTimer += HoldSpeed_Final * Time.deltaTime;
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
                var itemData = item.Cmd_SearchCurrectItem(CompareItemID_In);
                {
                    HaveItemCount += itemData.Count;
                    MaxItemCount += itemData.MaxCount;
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

            // Fires when capacity minus stock minus the Out count is positive: MaxCount 10, Count
            // 4 and 3 in Out give 3 and fire, while 7 in Out gives 0 and nothing fires.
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
