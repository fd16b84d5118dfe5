/*
 * Gives a guest a one-shot skill that rewrites its neighbours' orders. When the guest is first in
 * line in phase 1 and Timer/KeepTime reaches TrueActiveRate, Update fires the skill once: spine
 * animation, skill mode, then Cmd_ChangeBurgerToSalad. That method takes the front guest of the
 * lines on either side of StayPoint. It drops every entry that is not "汉堡" and every "汉堡" with
 * more than two ingredients, adds an equal number of salad orders, and refreshes the order UI.
 * Cmd_ResetOrderWhenChange is a separate throttled check that keeps this guest's own orders at
 * NowOrderCount salads.
 */
using System.Collections.Generic;
using Sandy;
using UnityEngine;

public class GuestAction_Doctor : MonoBehaviour
{
    public GuestAction Action;
    [Tooltip("对应的Spine动画脚本")]
    public GuestAction_Spine_Doctor CurrectSpine;
    [Header("海绵宝宝模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type00;
    [Header("金哥模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type01;

    /// <summary>
    /// The threshold Update actually compares against, copied from one of the two per-mode rates by
    /// Cmd_ActiveValueConfirm.
    /// </summary>
    public float TrueActiveRate;
    /// <summary>
    /// Set when the skill fires, and nothing in this class clears it, so the skill fires at most
    /// once per component.
    /// </summary>
    public bool Active;

    float ConfirmTimer;

    public float ConfirmTime = 0.2f;
    /// <summary>
    /// Target order count for Cmd_ResetOrderWhenChange; that method lowers it to match when the
    /// list has become shorter.
    /// </summary>
    public int NowOrderCount;
    float ResetConfirmTimer;
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }

        Cmd_ActiveValueConfirm();
        ConfirmTimer = 0;

    }

    // Update is called once per frame
    void Update()
    {
        // Fires once, like the sea-god doctor's skill: waiting at the head of the line with the
        // waited fraction at or above TrueActiveRate.
        if (Action.GuestPhase == 1 && !Active && Action.TopLineActive && Action.Timer / Action.KeepTime >= TrueActiveRate)
        {
            Active = true;
            CurrectSpine.Cmd_SkillActive();
            Action.SkillMode = true;
            Cmd_ChangeBurgerToSalad();
        }
    }

    public void Cmd_ChangeBurgerToSalad()
    {
        List<GuestAction> GuestArray = new List<GuestAction>();
        // For example, StayPoint 3 selects lines with LineCount 2 and 4. Only the first guest of
        // each is taken, and empty lines are skipped.
        foreach (GuestLine Line in PlayerDataManager.Instance.GuestLineList)
        {
            if(Line.LineCount == Action.StayPoint + 1 || Line.LineCount == Action.StayPoint - 1)
            {
                if(Line.GuestList.Count> 0)
                {
                    GuestArray.Add(Line.GuestList[0]);
                }
            }

        }

        foreach (GuestAction item in GuestArray)
        {
            int DeleteCount = 0;
            // Iterating from the end keeps RemoveAt from shifting entries that have not been
            // visited yet.
            for (int i = item.GuestOrder.Info.Count - 1; i >= 0; i--)
            {

                if (item.GuestOrder.Info[i].OrderType == "汉堡")
                {
                    int OrderAmount = 0;
                    // Counts ingredients by enumeration. A "汉堡" with 3 entries is removed; one
                    // with 2 or fewer is kept.
                    foreach (Data_Trans Ingredient in item.GuestOrder.Info[i].OrderList)
                    {
                        OrderAmount++;
                    }

                    if (OrderAmount > 2)
                    {
                        DeleteCount++;
                        item.GuestOrder.Info.RemoveAt(i);
                    }

                }
                else
                {
                    item.GuestOrder.Info.RemoveAt(i);
                    DeleteCount++;
                }

            }

            if(DeleteCount>0)
            {
                // One salad is added per removed entry, so the order count is unchanged. For
                // example, 3 orders with 2 removed end as the 1 kept order followed by 2 salads.
                for (int i = 0; i < DeleteCount; i++)
                { 
                        item.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                    
                }

                // Refreshing only when something changed leaves untouched guests' UI alone.
                item.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
        }
    }

    public void Cmd_ResetOrderWhenChange()
    {
         // Time accumulates per call, so the 0.1 s period holds only if the method is called once
         // per frame. The timer resets to 0 rather than subtracting, which drops any overshoot.
         ResetConfirmTimer += Time.deltaTime;

        if(ResetConfirmTimer > 0.1f)
        {
            ResetConfirmTimer = 0;
            int DeleteCount = 0;
            //实时检测是否有订单和自身不同，若不同通通改掉
            for (int i = Action.GuestOrder.Info.Count - 1; i >= 0; i--)
            {

                // This pass only counts mismatches: any non-"汉堡" entry, or a "汉堡" with more than
                // two ingredients. Nothing is removed here, because the rebuild below replaces the
                // whole list.
                if (Action.GuestOrder.Info[i].OrderType == "汉堡")
                {
                    int OrderAmount = 0;
                    foreach (Data_Trans Ingredient in Action.GuestOrder.Info[i].OrderList)
                    {
                        OrderAmount++;
                    }

                    if (OrderAmount > 2)
                    {
                        DeleteCount++;
                    }

                }
                else
                {
                    DeleteCount++;
                }

            }

            if (DeleteCount > 0)
            {
                // The inner while fills the list to NowOrderCount on the first outer pass, so
                // later passes add nothing. A NowOrderCount of 0 leaves the list empty.
                Action.GuestOrder.Info.Clear();
                for (int i = 0; i < NowOrderCount; i++)
                {
                    while (Action.GuestOrder.Info.Count < NowOrderCount)
                    {
                        Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                    }
                }
                Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
            else
            {
                // With no mismatch, a list longer than the target is rebuilt as NowOrderCount
                // salads. A shorter list lowers the target instead: a target of 3 with 2 orders
                // left sets NowOrderCount to 2.
                if(NowOrderCount < Action.GuestOrder.Info.Count)
                {
                    Action.GuestOrder.Info.Clear();
                    for (int i = 0; i < NowOrderCount; i++)
                    {
                            Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                    }
                    Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                }
                else if(NowOrderCount > Action.GuestOrder.Info.Count)
                {
                    NowOrderCount = Action.GuestOrder.Info.Count;
                }
            }
        }
        
    }

    /// <summary>
    /// Reads PlayerMode at call time; 1 selects ActiveRate_Type01 and any other value
    /// ActiveRate_Type00.
    /// </summary>
    public void Cmd_ActiveValueConfirm()
    {
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            TrueActiveRate = ActiveRate_Type00;
        }
        else
        {
            TrueActiveRate = ActiveRate_Type01;
        }
    }
}
