/*
 * Restocks a target on a timer. The upgrade level sets how fast this runs instead of switching it
 * on, so it always runs. Start turns NowLv minus LvUpDelay into ActionLv, at least 0, and derives
 * HoldSpeed_Final from a base plus a per-level amount. Update sorts inventories by ID once, then
 * advances HoldTimer by HoldSpeed_Final times frame time. Each time HoldTimer reaches HoldTime,
 * Update compares In capacity with the stock on both sides and presses the linked buttons when
 * room is left.
 */
using System;
using System.Numerics;
using UnityEngine;
//海神的自动补充，由速度属性
public class LvUp_AutoAdd_SeaGod : MonoBehaviour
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
    [Tooltip("对应的等级")]
    public int ActionLv;
    [Tooltip("触发周期速度")]
    public float HoldSpeed_Base;//速度
    [Tooltip("触发周期速度_每级加多少")]
    public float HoldSpeed_PlusPerLv;//每级加多少速度
    [Tooltip("最终的触发周期速度")]
    public float HoldSpeed_Final;//最终的速度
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
        // Reset before the lookup so that an upgrade not found, or no QuestData_Calculator, leaves
        // the speed at HoldSpeed_Base.
        ActionLv = 0;
        //关联升级项
        if (QuestData_Calculator.Instance != null)
        {
            //这个升级项会在游戏开始就保持激活状态，当下单低于升级等级时，会失去效果
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                // An upgrade that is not found is only logged; Start goes on and still computes
                // the final speed.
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
                    ActionLv = value;
                }
            }
        }
        //计算最终速度
        HoldSpeed_Final = HoldSpeed_Base + ActionLv * HoldSpeed_PlusPerLv;
    }
    private bool GetCurrectInventory;//判断是否已经获取了对应仓库
    private void Update()
    {
        //优先获取存储方信息
        if (!GetCurrectInventory)
        {
            //检测仓库列表，获取对应的存储方输出方
            foreach (EventUnit_Inventory currentInventory in GlobalInventory.Instance.InventoryList)
            {
                if (CompareInventory_In_ID.Contains(currentInventory.InventoryID))
                {
                    CompareInventory_In.Add(currentInventory);
                }
                if (CompareInventory_Out_ID.Contains(currentInventory.InventoryID))
                {
                    CompareInventory_Out.Add(currentInventory);
                }
            }
            GetCurrectInventory = true;
        }

        //到这里就是激活位
        HoldTimer += HoldSpeed_Final * Time.deltaTime;
        if (HoldTimer >= HoldTime)
        {
            HoldTimer = 0;
            Able = false;
            //计算出库与入库方的余量
            //入库方余量满，那么就不用自动
            int HaveItemCount = 0, MaxItemCount = 0;
            // In inventories are counted here even when UnableUse is set, since this variant does
            // not check it.
            foreach (EventUnit_Inventory item in CompareInventory_In)
            {
                Data_Trans itemData = item.Cmd_SearchCurrectItem(CompareItemID_In, 0);
                HaveItemCount += itemData.Count;
                MaxItemCount += itemData.MaxCount;
            }


            //出库方余量满，不用自动
            int SpaceItemCount = 0;//当前值
            foreach (EventUnit_Inventory item in CompareInventory_Out)
            {
                Data_Trans itemData = item.Cmd_SearchCurrectItem(CompareItemID_Out, 0);
                SpaceItemCount += itemData.Count;
            }

            // Fires only while capacity exceeds stored plus outgoing stock. MaxItemCount 12,
            // HaveItemCount 8, SpaceItemCount 4 gives 0, so no click.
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
