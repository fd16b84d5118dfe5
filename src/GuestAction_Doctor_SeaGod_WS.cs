/*
 * Gives a guest a one-time skill that turns its neighbours' orders into salads, and keeps this
 * guest's own orders salad-only. On start it picks the trigger threshold for the current cooker
 * type. It then replaces the guest's orders with NowOrderCount salad orders. Each frame, once the
 * guest at the head of its line has used enough of its patience, the skill fires one time and
 * converts the non-salad orders of the front guests in the two neighbouring lines. Every 0.2
 * seconds it also rebuilds its own list if a non-salad order appears or the list grows, and it
 * lowers the target count when orders are taken away.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Doctor_SeaGod_WS : MonoBehaviour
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
    /// The threshold that Update actually compares with Timer / KeepTime. Start copies it from one
    /// of the two per-mode rates through Cmd_ActiveValueConfirm.
    /// </summary>
    public float TrueActiveRate;

    /// <summary>
    /// A latch that limits the skill to a single firing for this guest. Nothing in this class sets
    /// it back to false.
    /// </summary>
    public bool Active;

    //检测迭代的时间
    float ConfirmTimer;

    //手动确认点单的数量
    public int NowOrderCount;

    public float ConfirmTime = 0.2f;

    float ResetConfirmTimer;
    // Start is called before the first frame update
    void Start()
    {
        // Without a quest event manager the component disables itself before Start reaches any
        // other manager, so Update never runs.
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
            return;
        }

        //查找技能触发条件
        Cmd_ActiveValueConfirm();

        //时间计算器
        ConfirmTimer = 0;

        //单数
        NowOrderCount = PlayerDataManager.Instance.Cmd_HardInfoConfirm();

        //订单移除
        Action.GuestOrder.Info.Clear();

        // Fills the emptied list with exactly NowOrderCount salad orders. A count of zero leaves
        // the guest with no orders.
        for (int i = 0; i < NowOrderCount; i++)
        {
            Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
        }

        // The order UI does not follow Info on its own, so it is redrawn by hand after every
        // change to the list, here and in the methods below.
        Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();

    }

    // Update is called once per frame
    void Update()
    {
        // Fires only in phase 1, at the head of the line, once enough patience has passed. For
        // example, with KeepTime 20 and TrueActiveRate 0.5 it fires once Timer reaches 10.
        if (Action.GuestPhase == 1
          && Active == false
          && Action.TopLineActive == true
          && (Action.Timer / Action.KeepTime) >= TrueActiveRate)
        {
            Active = true;

            CurrectSpine.Cmd_SkillActive();

            //技能模式触发
            Action.SkillMode = true;

            Cmd_ChangeBurgerToSalad();
        }
            

        //检测订单数，当订单移除是，补充沙拉单进去
        Cmd_ResetOrderWhenChange();

    }

    /// <summary>
    /// 改变汉堡单为沙拉单
    /// </summary>
    public void Cmd_ChangeBurgerToSalad()
    {
        //先检测顾客：相邻队列的第一位顾客
        List<GuestAction> TargetActionList = new List<GuestAction>();

        foreach(GuestLine check in PlayerDataManager.Instance.GuestLineList)
        {
            // Only lines whose LineCount is one above or one below this guest's StayPoint count as
            // neighbours, and only their first guest is changed. Empty lines are skipped.
            if(check.LineCount == Action.StayPoint + 1 || check.LineCount == Action.StayPoint - 1)
            {
                if(check.GuestList.Count > 0)
                {
                    TargetActionList.Add(check.GuestList[0]);
                }
            }
        }

        //对于每一个顾客，查找订单，更改不是沙拉单的订单，订单种类
        foreach(GuestAction check in TargetActionList)
        {
            //记录更改了多少单
            int ChangeNum = 0;

            // Walking backwards lets RemoveAt drop items without shifting the ones still to be
            // checked. Salad orders keep their place and the replacements are appended, so the
            // count is kept: types [A, 沙拉, B] become [沙拉, new salad, new salad].
            for(int i = check.GuestOrder.Info.Count - 1; i >= 0; i--)
            {
                if(check.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    check.GuestOrder.Info.RemoveAt(i);
                    ChangeNum++;
                }
            }

            // The UI is refreshed only for guests whose list actually changed.
            if(ChangeNum > 0)
            {
                for(int i = 0; i < ChangeNum; i++)
                {
                    check.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }

                check.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
        }

        //检测任务面板：只考虑被冻结了的情况的影响
        if(SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }
    }

    /// <summary>
    /// 更改沙拉种类时重置订单
    /// </summary>
    public void Cmd_ResetOrderWhenChange()
    {
        // Called from every Update, but it does its work only after more than 0.2 seconds have
        // built up. The timer then drops to zero, and any overshoot is thrown away.
        ResetConfirmTimer += Time.deltaTime;

        if (ResetConfirmTimer > 0.2f)
        {
            ResetConfirmTimer = 0;

            //变回沙拉单
            int ChangeNum = 0;

            for (int i = Action.GuestOrder.Info.Count - 1; i >= 0; i--)
            {
                if (Action.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    Action.GuestOrder.Info.RemoveAt(i);
                    ChangeNum++;
                }
            }

            // If any order was stripped, the whole list, surviving salads included, is replaced by
            // NowOrderCount fresh salad orders.
            if(ChangeNum > 0)
            {
                Action.GuestOrder.Info.Clear();

                for (int i = 0; i < NowOrderCount; i++)
                {
                    Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }

                Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();

                return;
            }
            
            //订单移除
            if(NowOrderCount < Action.GuestOrder.Info.Count)
            {
                Action.GuestOrder.Info.Clear();

                for (int i = 0; i < NowOrderCount; i++)
                {
                    Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }

                Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                return;
            }
            else if(NowOrderCount > Action.GuestOrder.Info.Count)
            {
                // Fewer orders means some were taken away, so the target follows the list down
                // instead of refilling it. With NowOrderCount 3 and two orders left, the target
                // becomes 2.
                NowOrderCount = Action.GuestOrder.Info.Count;
            }
        }
    }

    /// <summary>
    /// 查找技能触发条件：根据海绵、金哥模式不同，进行调整
    /// </summary>
    public void Cmd_ActiveValueConfirm()
    {
        // Cooker type 1 selects ActiveRate_Type01, and any other value, including 0, selects
        // ActiveRate_Type00.
        if(WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            TrueActiveRate = ActiveRate_Type00;
        }
        else
        {
            TrueActiveRate = ActiveRate_Type01;
        }
    }
}
