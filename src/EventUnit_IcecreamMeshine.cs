/*
 * Runs an ice-cream machine as a timed cycle driven by its Animator's current state. On the first
 * Update it gathers the GlobalInventory inventories whose IDs appear in the in and out ID lists.
 * While idle it checks every HoldTime seconds whether the in-side inventories still have room
 * after counting the out-side stock. If they do, it sets NowActive and steps the animator through
 * bucket move, crafting and cleaning. Each step waits on a nearly finished clip, a Transport_Out
 * button whose LeftCount has run out, or the craft-complete premise event, and the end of the
 * cleaning clip clears NowActive again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_IcecreamMeshine : MonoBehaviour
{
    [Header("触发周期相关————————————————————")]
    [Tooltip("触发周期时间")] public float HoldTime;

    /// <summary>
    /// Grows only while NowActive is false and is zeroed at every check, whether or not the machine
    /// starts, so checks stay HoldTime apart.
    /// </summary>
    [Tooltip("触发周期计时器")] public float HoldTimer;

    [Header("比对仓库相关————————————————————")]
    [Tooltip("要比对的仓库的ID——入库方")] public List<string> CompareInventory_In_ID;

    [Tooltip("要比对的物品的ID——入库方")] public string CompareItemID_In;

    /// <summary>
    /// Filled at runtime from GlobalInventory by the ID list above; Add appends, so entries
    /// assigned in the Inspector stay and are counted too.
    /// </summary>
    [Tooltip("要比对的物品的数量——入库方")]
    public List<EventUnit_Inventory> CompareInventory_In;

    [Tooltip("要比对的仓库的ID——出库方")] public List<string> CompareInventory_Out_ID;

    [Tooltip("要比对的物品的ID——出库方")] public string CompareItemID_Out;

    [Tooltip("要比对的物品的数量——出库方")]
    public List<EventUnit_Inventory> CompareInventory_Out;

    public bool Able;

    [Tooltip("获取到了对应仓库的信息")] private bool GetCurrectInventory;

    [Tooltip("对应的按钮-开始制造")] public EventUnit_Transport_Out CurrectOut_Start;

    [Tooltip("对应的按钮-出库")] public EventUnit_Transport_Out CurrectOut_Out;

    [Header("触发状态相关————————————————————")] [Tooltip("现在处于触发状态")]
    public bool NowActive;

    [Header("表现动画相关————————————————————")] [Tooltip("冰淇淋机的动画状态机")]
    public Animator IcecreamAnimator;

    [Tooltip("冰淇淋制作完成")] public PremiseEventInfo Event_IcecreamCraftComplete;

    private void Start()
    {
        NowActive = false;
        // Done in Start so it runs before any Update reaches Cmd_ResetIcecreamCraftingStatus,
        // which reads this event's status.
        Event_IcecreamCraftComplete.Cmd_LoadEvent();
        IcecreamAnimator.Play("冰淇淋机_默认");
    }

    private void Update()
    {
        //当检测到还没有获取到对应仓库信息时
        if (!GetCurrectInventory)
        {
            //将ItemID相同的仓库存入比对列表
            foreach (var TempCompareInventory in GlobalInventory.Instance.InventoryList)
            {
                //当检测到当前的仓库和要比对的仓库重名了时
                if (CompareInventory_In_ID.Contains(TempCompareInventory.InventoryID))
                    //表明找到了要比对的仓库
                    CompareInventory_In.Add(TempCompareInventory);
                // Not an else: an inventory whose ID is in both lists is added to both.
                if (CompareInventory_Out_ID.Contains(TempCompareInventory.InventoryID))
                    //表明找到了要比对的仓库
                    CompareInventory_Out.Add(TempCompareInventory);
            }

            // Set even when nothing matched, and never cleared here, so the lookup is not retried
            // on later frames.
            GetCurrectInventory = true;
        }


        //当没有处于锁定时
        if (!NowActive)
        {
            //周期时间+=
            HoldTimer += Time.deltaTime;

            //当周期时间已经到了时
            if (HoldTimer >= HoldTime)
            {
                //重置计时器
                HoldTimer = 0f;

                // Recomputed from false on each check, so a result from an earlier cycle never
                // carries over.
                Able = false;
                //============================================================

                //计数器——库存物品数量
                var Counter_In = 0;
                //计数器——最大库存数
                var Counter_In_Max = 0;

                //计数器——物品使用数量
                var Counter_Out = 0;

                //比对输入库存是否满足最大库存刷新条件

                foreach (var Temp_Inventory in CompareInventory_In)
                {
                    //当比对库存开启时
                    if (!Temp_Inventory.UnableUse)
                    {
                        //取出当前仓库当前ID的物品
                        var Temp_Item = Temp_Inventory.Cmd_SearchCurrectItem(CompareItemID_In, 0);


                        //计数器——库存物品数量
                        Counter_In += Temp_Item.Count;
                        //计数器——最大库存数
                        Counter_In_Max += Temp_Item.MaxCount;
                    }
                }


                foreach (var Temp_Inventory in CompareInventory_Out)
                {
                    //取出当前仓库当前ID的物品
                    var Temp_Item = Temp_Inventory.Cmd_SearchCurrectItem(CompareItemID_Out, 0);

                    //计数器——物品使用数量
                    Counter_Out += Temp_Item.Count;
                    ;
                }

                // The machine starts only if free room exceeds the stock already waiting. For
                // example, in-side max 10, in-side count 6 and out-side count 3 give 1, so Able is
                // set. With out-side count 4 the result is 0, and the machine stays idle until the
                // next check.
                if (Counter_In_Max - Counter_In - Counter_Out > 0) Able = true;


                //============================================================
                if (Able)
                {
                    // Stops the idle timer; this stays set until the cleaning clip is past 95%
                    // below.
                    NowActive = true;


                    //开始播放——送入桶子
                    IcecreamAnimator.Play("冰淇淋机_冰淇淋桶移动");
                }
            }
        }
        else
        {
            //当处于桶子移动动画时
            if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_冰淇淋桶移动"))
                if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f &&
                    CurrectOut_Start != null && CurrectOut_Start.AbleUse && CurrectOut_Start.LeftCount <= 0)
                {
                    //播放音效
                    if (CurrectOut_Start.CurrectSoundEffect != null)
                        GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut_Start.CurrectSoundEffect);
                    // Re-arms the start button's count, so the next cycle's move to crafting again
                    // waits for LeftCount to fall to zero or below.
                    CurrectOut_Start.LeftCount = CurrectOut_Start.ActiveCount;
                    //播放机器动画
                    IcecreamAnimator.Play("冰淇淋机_制作冰淇淋");
                }

            //当处于制作冰淇淋动画时
            if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_制作冰淇淋"))
                //检测是否结束制作
                Cmd_ResetIcecreamCraftingStatus();

            //当处于清理动画时
            if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).IsName("冰淇淋机_清理"))
                if (IcecreamAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                    NowActive = false;
        }
    }


    //重置冰淇淋机制作状态的指令
    public void Cmd_ResetIcecreamCraftingStatus()
    {
        //当前的冰淇淋制作完成了时
        if (Event_IcecreamCraftComplete.PremiseEvent.Active == Event_IcecreamCraftComplete.PremiseEventStatus)
            if (CurrectOut_Out != null && CurrectOut_Out.AbleUse && CurrectOut_Out.LeftCount <= 0)
            {
                //播放音效
                if (CurrectOut_Out.CurrectSoundEffect != null)
                    GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut_Out.CurrectSoundEffect);
                // Reached from Update every frame while the crafting clip plays. It moves on only
                // when the premise event's Active equals the expected PremiseEventStatus and the
                // out button's LeftCount is zero or below. It then re-arms that count and starts
                // the cleaning clip.
                CurrectOut_Out.LeftCount = CurrectOut_Out.ActiveCount;
                //播放动画
                IcecreamAnimator.Play("冰淇淋机_清理");
            }
    }
}
