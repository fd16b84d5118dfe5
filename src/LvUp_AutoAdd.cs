/*
 * Restocks a target on a timer while the receiving side still has room for items. Start turns on
 * Action from the linked upgrade level. On the first active Update, inventories from
 * GlobalInventory.Instance.InventoryList are sorted by ID into the In and Out lists. After that,
 * every HoldTime seconds, the capacity of CompareItemID_In in the usable In inventories is set
 * against its stock there plus the stock of CompareItemID_Out in the Out inventories. When room is
 * left, the transport button is reloaded and the serialized button pressed.
 */
using System;
using System.Numerics;
using UnityEngine;
//自动补充的自动机
public class LvUp_AutoAdd : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否触发")]
    public bool Action;//是否触发
    [Tooltip("触发周期时间")]
    public float HoldTime;//触发周期时间
    [Tooltip("触发周期计时器")]
    public float HoldTimer;//触发周期计时器

    [Tooltip("要比对的仓库的ID——入库方")]
    public System.Collections.Generic.List<string> CompareInventory_In_ID; //要比对的仓库的ID——入库方
    [Tooltip("要比对的物品的ID——入库方")]
    public String CompareItemID_In;//要比对的物品的ID——入库方
    [Tooltip("要比对的物品的数量——入库方")]
    public System.Collections.Generic.List<EventUnit_Inventory> CompareInventory_In; //要比对的物品的数量——入库方
    [Tooltip("要比对的仓库的ID——出库方")]
    public System.Collections.Generic.List<string> CompareInventory_Out_ID; //要比对的仓库的ID——出库方
    [Tooltip("要比对的物品的ID——出库方")]
    public String CompareItemID_Out;//要比对的物品的ID——出库方
    [Tooltip("要比对的物品的数量——出库方")]
    public System.Collections.Generic.List<EventUnit_Inventory> CompareInventory_Out; //要比对的物品的数量——出库方
    public bool Able;//是否可以点击
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;//对应的按钮
    [Tooltip("对应的序列化按钮")]
    public EventUnit_SerializationAction CurrectSerialization;//序列化按钮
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
            // NowLv 1 with LvUpDelay 1 gives 0, so the restock stays off until one more level is
            // gained.
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            //不允许是负值
            if (value < 0)
            {
                value = 0;
            }
            if (value > 0)
            {
                Action = true;
            }
        }
    }
    /// <summary>
    /// Set once the lookup has run, so the lists are filled a single time even though Update runs
    /// every frame.
    /// </summary>
    private bool GetCurrectInventory;//判断是否已经获取了对应仓库
    private void Update()
    {
        //优先获取存储方信息
        if (Action && !GetCurrectInventory)
        {
            //检测仓库列表，获取对应的存储方输出方
            foreach (EventUnit_Inventory currentInventory in GlobalInventory.Instance.InventoryList)
            {
                // Matches are appended, so entries assigned in the Inspector stay in the lists
                // alongside them.
                if (CompareInventory_In_ID.Contains(currentInventory.InventoryID))
                {
                    CompareInventory_In.Add(currentInventory);
                }
                if (CompareInventory_Out_ID.Contains(currentInventory.InventoryID))
                {
                    CompareInventory_Out.Add(currentInventory);
                }
            }
            // The flag is set even when nothing matched, so inventories added to InventoryList
            // after this frame are never looked up.
            GetCurrectInventory = true;
        }

        if (Action)
        {
            HoldTimer += Time.deltaTime;
            if (HoldTimer >= HoldTime)
            {
                HoldTimer = 0;
                // Cleared at the start of each cycle so it reflects only this cycle's check.
                Able = false;
                //计算出库与入库方的余量
                //入库方余量满，那么就不用自动
                int HaveItemCount = 0, MaxItemCount = 0;
                foreach (EventUnit_Inventory item in CompareInventory_In)
                {
                    //如果仓库是不可用的，那么就不用计算了，因为玩家也不可能拿东西放进去
                    if (item.UnableUse)
                    {
                        continue;
                    }
                    // Stock and capacity add up over all usable In inventories: two stores holding
                    // 2 of 5 and 4 of 5 give HaveItemCount 6 and MaxItemCount 10.
                    Data_Trans itemData = item.Cmd_SearchCurrectItem(CompareItemID_In, 0);
                    HaveItemCount += itemData.Count;
                    MaxItemCount += itemData.MaxCount;
                }

                //出库方余量满，不用自动
                int SpaceItemCount = 0;//当前值
                foreach (EventUnit_Inventory item in CompareInventory_Out)
                {
                    // Only the count is read on the Out side, and Out inventories are counted even
                    // when UnableUse is set, unlike the In side.
                    Data_Trans itemData = item.Cmd_SearchCurrectItem(CompareItemID_Out, 0);
                    SpaceItemCount += itemData.Count;
                }

                // Space left is capacity minus stock on both sides. With MaxItemCount 10,
                // HaveItemCount 6 and SpaceItemCount 3, 1 remains and a restock fires. With
                // SpaceItemCount 4 or more, nothing is clicked. Empty lists give 0 and never click.
                if (MaxItemCount - HaveItemCount - SpaceItemCount > 0)
                {
                    Able = true;
                }

                if (Able)
                {
                    //能点点这个按钮块
                    if (CurrectOut != null && CurrectOut.AbleUse && CurrectOut.LeftCount <= 0)
                    {
                        //播放声音
                        if (CurrectOut.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);
                        }
                        CurrectOut.LeftCount = CurrectOut.ActiveCount;
                    }
                    if (CurrectSerialization != null)
                    {
                        CurrectSerialization.Cmd_ButtonDown_Active();
                    }

                }
            }
        }
    }
    /// <summary>
    /// 刷新其可否打工的状态,不允许同时有多个，所以发生激活事件的时候，让所有脚本都现场查询一次。
    /// </summary>
    public void Cmd_RefreshAbleStatus()
    {

    }
}
