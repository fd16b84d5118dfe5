/*
 * Variant of the doctor guest that holds itself and its neighbours to salad orders only. Start
 * sets NowOrderCount from PlayerDataManager.Cmd_HardInfoConfirm and replaces the guest's own
 * orders with that many salads. Update fires the one-shot skill when the guest is first in line in
 * phase 1 and Timer/KeepTime reaches TrueActiveRate. The skill replaces every non-"沙拉" entry in
 * the front orders of the adjacent lines and refreshes SeaGod_OrderQuest when it exists. Every
 * frame, Cmd_ResetOrderWhenChange re-checks the guest's own list at most once per 0.2 s.
 */
using Item.SeaGod;
using Sandy;
using System.Collections.Generic;
using UnityEngine;

public class GuestAction_Doctor_SeaGod : MonoBehaviour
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

    public float TrueActiveRate;
    public bool Active;

    float ConfirmTimer;

    public float ConfirmTime = 0.2f;
    public int NowOrderCount;
    float ResetConfirmTimer;



    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
      
        Cmd_ActiveValueConfirm();
        ConfirmTimer = 0;
        // This value becomes the salad target that Cmd_ResetOrderWhenChange enforces from then on.
        NowOrderCount = PlayerDataManager.Instance.Cmd_HardInfoConfirm();
        Action.GuestOrder.Info.Clear();
    
       
        // The while fills the list to NowOrderCount during the first outer pass; zero or a
        // negative count leaves it empty.
        for (int i = 0; i < NowOrderCount; i++)
        {
            while (Action.GuestOrder.Info.Count < NowOrderCount)
            {
                Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
            }
        }
        Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
           
        
    }

    // Update is called once per frame
    void Update()
    {
        //触发技能
        if(Action.GuestPhase == 1 && !Active && Action.TopLineActive)
        {
            
            if(Action.Timer/Action.KeepTime >= TrueActiveRate)
            {
                Active = true;
                CurrectSpine.Cmd_SkillActive();
                Action.SkillMode = true;
                // Runs on the frame the threshold is reached, before that frame's own order check
                // below.
                Cmd_ChangeBurgerToSalad();
            }
        }

      // Called on every enabled frame, whether or not the skill has fired.
      Cmd_ResetOrderWhenChange();
    }

    public void Cmd_ChangeBurgerToSalad()
    {
        List<GuestAction> GuestArray = new List<GuestAction>();
        foreach (GuestLine Line in PlayerDataManager.Instance.GuestLineList)
        {
            // For example, StayPoint 3 picks the lines numbered 2 and 4. Only their first guest is
            // affected, and empty lines are skipped.
            if (Line.LineCount == Action.StayPoint + 1 || Line.LineCount == Action.StayPoint - 1)
            {
                if (Line.GuestList.Count > 0)
                {
                    GuestArray.Add(Line.GuestList[0]);
                }
            }

        }

        foreach (GuestAction item in GuestArray)
        {
            int DeleteCount = 0;
            for (int i = item.GuestOrder.Info.Count - 1; i >= 0; i--)
            {

                // Walking backwards keeps indexes valid while removing. For example, three entries
                // with one "沙拉" end as that salad followed by two new salads.
                if (item.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    item.GuestOrder.Info.RemoveAt(i);
                    DeleteCount++;
                }

            }

            if (DeleteCount > 0)
            {
                // Refilling the same number of removed entries keeps each neighbour's order count
                // unchanged.
                for (int i = 0; i < DeleteCount; i++)
                {
                        item.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());
                }

                item.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
        
        }

        //如果任务UI弹出了，就刷新它
        if(SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }

    }

    public void Cmd_ResetOrderWhenChange()
    {
        ResetConfirmTimer += Time.deltaTime;

        // Time is summed per call, so checks happen at most once per 0.2 s of frame time;
        // resetting to 0 drops any overshoot.
        if (ResetConfirmTimer > 0.2f)
        {
            ResetConfirmTimer = 0;
            int DeleteCount = 0;
            //实时检测是否有订单和自身不同，若不同通通改掉
            for (int i = Action.GuestOrder.Info.Count - 1; i >= 0; i--)
            {

                // Non-salad entries are removed here, but the list is then cleared anyway, so kept
                // salads are regenerated too.
                if (Action.GuestOrder.Info[i].OrderType != "沙拉")
                {
                    Action.GuestOrder.Info.RemoveAt(i);
                    DeleteCount++;
                }
            }

            if (DeleteCount > 0)
            {
                Action.GuestOrder.Info.Clear();
                for (int i = 0; i < NowOrderCount; i++)
                {

                    Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());

                }
                Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
            }
            else
            {
                // An all-salad list longer than the target is rebuilt at NowOrderCount salads.
                if (NowOrderCount < Action.GuestOrder.Info.Count)
                {
                    Action.GuestOrder.Info.Clear();
                    for (int i = 0; i < NowOrderCount; i++)
                    {

                            Action.GuestOrder.Info.Add(OrderManager.Instance.Cmd_GetSaladOrder());

                    }
                    Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
                }
                else if (NowOrderCount > Action.GuestOrder.Info.Count)
                {
                    // A shorter all-salad list lowers the target instead of refilling it. For
                    // example, a target of 3 with 2 orders left becomes 2.
                    NowOrderCount = Action.GuestOrder.Info.Count;
                }
            }
        }

    }

    /// <summary>
    /// Reads PlayerMode at call time; 1 selects ActiveRate_Type01 and anything else
    /// ActiveRate_Type00.
    /// </summary>
    public void Cmd_ActiveValueConfirm()
    {
        if(QuestData_Calculator.Instance.PlayerMode != 1)
        {
            TrueActiveRate = ActiveRate_Type00;
        }
        else
        {
            TrueActiveRate = ActiveRate_Type01;
        }
    }
}
