/*
 * Runs the ray guest's two skills while it waits in phase 1 with TopLineActive set. Update charges
 * ActiveTimer up to ActiveTime, gathers the skills that have a valid target, fires one at random
 * and sets SkillActive; the Spine Complete callback clears SkillActive so charging resumes. The
 * ray spawns a beam aimed at a full burger unit, and the basket skill drops a basket prefab onto a
 * counter unit's storage slot, each paired with an animation on GuestAction_Spine_ManRay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class GuestAction_ManRay_WS : MonoBehaviour
{
    [Tooltip("引用顾客的基础行动状态脚本")]
    public GuestAction CurrectAction;

    [Tooltip("引用射线恶魔的动画脚本")]
    public GuestAction_Spine_ManRay ManRaySpine;

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;


    [Header("海绵宝宝模式数值—————————————")]
    [Tooltip("每几秒发动一次技能")]
    public float ActiveTime_Type00;

    [Header("金哥模式数值———————————————")]
    [Tooltip("每几秒发动一次技能")]
    public float ActiveTime_Type01;

    [Tooltip("技能的发动时间")]
    [HideInInspector]
    public float ActiveTime;

    [Tooltip("技能的发动计时器")]
    [HideInInspector]
    public float ActiveTimer;

    [Tooltip("技能是否发动")]
    [HideInInspector]
    public bool SkillActive;


    [Header("射线技能相关元件————————————————")]
    [Tooltip("射线的预制体")]
    public GameObject Lazer_Prefab;

    [Tooltip("射线的发射位置")]
    public GameObject Lazer_ShootPoint;


    [Header("洗衣篮技能相关元件————————————————")]
    [Tooltip("洗衣篮预制体")]
    public GameObject Basket_Prefab;


    [Tooltip("洗衣篮的存储网格,在设置洗衣篮时自动获取")]
    [HideInInspector]
    public GameObject Basket_Grid;

    // Start is called before the first frame update
    void Start()
    {
        SkillActive = false;

        // Cooker type 1 uses the Type01 interval; every other value uses the Type00 one.
        if(WorkShop_Manager.Instance.NowSelectCookerType != 1)
        {
            ActiveTime = ActiveTime_Type00;
        }
        else
        {
            ActiveTime = ActiveTime_Type01;
        }

        // Complete fires at the end of every animation, including each loop of a looping one, so
        // SkillActive is cleared after one cycle of the skill animation or of whatever plays next.
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry trackEntry) 
        { Cmd_SkillFinishConfirm(); };
    }

    // Update is called once per frame
    void Update()
    {
        if(CurrectAction.GuestPhase == 1)
        {
            if(CurrectAction.TopLineActive == true)
            {
                if(SkillActive == false)
                {
                    // When no skill has a target, the timer is left at the threshold, so this
                    // check repeats every frame until one appears.
                    if(ActiveTimer >= ActiveTime)
                    {
                        List<string> CanShotBottom = new List<string>();


                        foreach(EventUnit_Inventory e in GlobalInventory.Instance.InventoryList)
                        {
                            // One usable counter unit is enough to offer the basket skill, so the
                            // loop stops at the first.
                            if(e.InventoryID.Contains("汉堡_操作台") && e.UnableUse == false)
                            {
                                CanShotBottom.Add("洗衣篮投掷");
                                break;
                            }
                        }

                        List<EventUnit_Inventory> RayInventoryList = new List<EventUnit_Inventory>();
                        foreach (EventUnit_Inventory e in GlobalInventory.Instance.InventoryList)
                        {
                            if (e.InventoryID.Contains("汉堡_") && e.UnableUse == false)
                            {
                                
                                // Starts true so a unit counts as full only if no item is below
                                // MaxCount; an empty ItemList also counts as full.
                                bool IsFull = true;
                                foreach(Data_Trans d in e.ItemList)
                                {
                                    if(d.Count < d.MaxCount)
                                    {
                                        IsFull = false;
                                        break;
                                    }
                                }
                                if(IsFull == true)
                                {
                                    RayInventoryList.Add(e);
                                }
                                
                            }
                        }


                        if (RayInventoryList.Count > 0)
                        {

                            CanShotBottom.Add("射线");

                        }



                        if(CanShotBottom.Count > 0)
                        {
                            // Each offered skill has equal odds: with both listed, Random.Range(0,
                            // 2) gives 0 or 1.
                            string SkillType = CanShotBottom[Random.Range(0,CanShotBottom.Count)];

                            switch (SkillType)
                            {
                                case "洗衣篮投掷":
                                    Cmd_Skill_Basket();
                                    break;

                                case "射线":

                                    Cmd_Skill_Ray(RayInventoryList[Random.Range(0, RayInventoryList.Count)]);

                                    break;



                            }

                            // The timer and the flag change only when a skill actually fired.
                            SkillActive = true;
                            ActiveTimer = 0;
                        }
                        
                        

                    }
                    else
                    {
                        ActiveTimer += Time.deltaTime;
                    }
                }
            }
        }
    }

    //射线技能
    public void Cmd_Skill_Ray(EventUnit_Inventory Burger)
    {
        ManRaySpine.Cmd_SpecialActionAnimation("射线");

        // Burger is set after Instantiate returns but before the lazer's Start, which Unity calls
        // later, just before that object's first Update, so Start sees the target.
        GameObject newLazer = Instantiate(Lazer_Prefab, AnimationRangeInfo.Animation_Grid.transform);
        newLazer.transform.position = Lazer_ShootPoint.transform.position;
        newLazer.GetComponent<GuestAction_ManRay_Lazer>().Burger = Burger;
    }


    //洗衣篮技能
    public void Cmd_Skill_Basket()
    {
        // Repeats the counter scan from Update, so the method picks its own target wherever it is
        // called from.
        List<EventUnit_Inventory> BasketInventoryList = new List<EventUnit_Inventory>();

        foreach (EventUnit_Inventory e in GlobalInventory.Instance.InventoryList)
        {
            if (e.InventoryID.Contains("汉堡_操作台") && e.UnableUse == false)
            {
                BasketInventoryList.Add(e);
            }
        }

        if (BasketInventoryList.Count > 0)
        {
            EventUnit_Inventory SelectedInventory = BasketInventoryList[Random.Range(0, BasketInventoryList.Count)];

            string IDName = "洗衣篮存储位点_" + SelectedInventory.InventoryID;

            IDName.Replace("5", "1");
            IDName.Replace("6", "2");
            IDName.Replace("7", "3");
            IDName.Replace("8", "4");

            // The storage slot is found by name from the chosen unit's InventoryID and kept in
            // Basket_Grid.
            Basket_Grid = GameObject.Find("洗衣篮存储位点_" + SelectedInventory.InventoryID);

            ManRaySpine.Cmd_SpecialActionAnimation("洗衣篮投掷");

            GameObject newBasket = Instantiate(Basket_Prefab, Basket_Grid.transform);

            // Integer Random.Range(-5, 6) scatters each basket by -5 to 5 units per axis around
            // the slot's anchor.
            newBasket.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-5, 6), Random.Range(-5, 6));

            newBasket.GetComponent<GuestAction_ManRay_Basket>().CurrectInventory = SelectedInventory;
        }
        
    }

    /// <summary>
    /// Called from the Spine Complete handler; it does nothing when no skill is active.
    /// </summary>
    public void Cmd_SkillFinishConfirm()
    {
        if(SkillActive == true)
        {
            SkillActive = false;
        }
    }
}
