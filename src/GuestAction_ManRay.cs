/*
 * Runs the ray-and-basket customer. While it waits at the head of its line, ActiveTimer counts up
 * to a mode-dependent interval. When the interval is reached, Update lists the skills that
 * currently have a target and fires one at random. Either the guest drops a laundry basket on a
 * usable burger station, or it fires a laser at a finished burger. SkillActive then blocks further
 * skills until the Spine skeleton raises its next Complete event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Linq;
using System;
using Spine.Unity;

public class GuestAction_ManRay : MonoBehaviour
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
    [HideInInspector] public float ActiveTime;
    [Tooltip("技能的发动计时器")]
    [HideInInspector] public float ActiveTimer;
    [Tooltip("技能是否发动")]
    [HideInInspector] public bool SkillActive;

    [Header("射线技能相关元件————————————————")]
    [Tooltip("射线的预制体")]
    public GameObject Lazer_Prefab;
    [Tooltip("射线的发射位置")]
    public GameObject Lazer_ShootPoint;

    [Header("洗衣篮技能相关元件————————————————")]
    [Tooltip("洗衣篮预制体")]
    public GameObject Basket_Prefab;
    [Tooltip("洗衣篮的存储网格,在设置洗衣篮时自动获取")]
    [HideInInspector] public GameObject Basket_Grid;

    // Start is called before the first frame update
    void Start()
    {
        SkillActive = false;

        // Interval in seconds between skill attempts, taken from ActiveTime_Type01 only in player
        // mode 1.
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            ActiveTime = ActiveTime_Type00;
        }
        else
        {
            ActiveTime = ActiveTime_Type01;
        }

        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_SkillFinishConfirm();
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive)
        {
            if (!SkillActive)
            {
                // Counting happens only while no skill is in progress and the guest is at the head
                // of its line waiting.
                if (ActiveTimer < ActiveTime)
                {
                    ActiveTimer += Time.deltaTime;
                }
                else
                {
                    List<string> SkillSelect = new List<string>();

                    // The basket skill is offered once if at least one usable inventory has the
                    // station key in its ID.
                    foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
                    {
                        if (Inventory.InventoryID.Contains("汉堡_操作台"))
                        {
                            if (!Inventory.UnableUse)
                            {
                                SkillSelect.Add("洗衣篮投掷");
                                break;
                            }
                        }
                    }


                    List<EventUnit_Inventory> CanFireHandle = new List<EventUnit_Inventory>();
                    // A burger is a ray target when it is usable and every item has reached its
                    // MaxCount. An inventory with no items also passes, since MatchConfirm starts
                    // true.
                    foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
                    {
                        if (Inventory.InventoryID.Contains("汉堡_"))
                        {
                            if (!Inventory.UnableUse)
                            {
                                bool MatchConfirm = true;
                                {
                                    foreach (Data_Trans Item in Inventory.ItemList)
                                    {
                                        if (Item.Count < Item.MaxCount)
                                        {
                                            MatchConfirm = false;
                                            break;
                                        }
                                    }

                                    if (MatchConfirm)
                                    {
                                        CanFireHandle.Add(Inventory);
                                    }
                                }
                            }
                        }
                    }
                    if (CanFireHandle.Count > 0)
                    {
                        SkillSelect.Add("射线");
                    }

                    // With no target for either skill, ActiveTimer stays at the interval and the
                    // check runs again next frame. With both available, each skill has an even
                    // chance.
                    if (SkillSelect.Count > 0)
                    {
                        switch (SkillSelect[UnityEngine.Random.Range(0, SkillSelect.Count)])
                        {
                            case "洗衣篮投掷":
                                Cmd_Skill_Basket();

                                break;
                            case "射线":
                                Cmd_Skill_Ray(CanFireHandle[UnityEngine.Random.Range(0, CanFireHandle.Count)]);
                                break;
                        }


                        // SkillActive is set only after a skill fires, and the timer restarts from
                        // zero for the next interval.
                        SkillActive = true;
                        ActiveTimer = 0;
                    }
                }
            }
            
        }
    }

    public void Cmd_Skill_Ray(EventUnit_Inventory Burger)
    {
        ManRaySpine.Cmd_SpecialActionAnimation("射线");
        var Lazer = Instantiate(Lazer_Prefab, AnimationRangeInfo.Animation_Grid.transform);
        Lazer.transform.position = Lazer_ShootPoint.transform.position;
        // The laser receives the target burger; what happens on arrival is up to
        // GuestAction_ManRay_Lazer's Burger handling.
        Lazer.GetComponent<GuestAction_ManRay_Lazer>().Burger = Burger;
    }

    public void Cmd_Skill_Basket()
    {
        // Usable stations are collected again, so the basket always lands on a station that is
        // free at this moment.
        List<EventUnit_Inventory> AllPot = new List<EventUnit_Inventory>();
        foreach (EventUnit_Inventory Inventory in GlobalInventory.Instance.InventoryList)
        {
            if (Inventory.InventoryID.Contains("汉堡_操作台"))
            {
                if (!Inventory.UnableUse)
                {
                    AllPot.Add(Inventory);
                }
            }
        }

        if (AllPot.Count > 0)
        {
            EventUnit_Inventory ObjectPot = AllPot[UnityEngine.Random.Range(0, AllPot.Count)];

            //定位位置
            string PositionHandler = "洗衣篮存储位点_" + ObjectPot.InventoryID;
            PositionHandler = PositionHandler.Replace("5", "1");
            PositionHandler = PositionHandler.Replace("6", "2");
            PositionHandler = PositionHandler.Replace("7", "3");
            PositionHandler = PositionHandler.Replace("8", "4");
            // Stations 5-8 share the storage points of stations 1-4. The scene must hold an object
            // of that name. If not, Find returns null and the next Instantiate fails on its
            // transform.
            Basket_Grid = GameObject.Find(PositionHandler);
            ManRaySpine.Cmd_SpecialActionAnimation("洗衣篮投掷");
            var Basket = Instantiate(Basket_Prefab, Basket_Grid.transform);
            // Integer Random.Range excludes its upper bound, so the +1 allows offsets from -5 to 5
            // on each axis.
            Basket.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-5, 5+1), UnityEngine.Random.Range(-5, 5 + 1));
            // Assigned right after Instantiate, before the basket's Start runs, so the basket can
            // lock the station there.
            Basket.GetComponent<GuestAction_ManRay_Basket>().CurrectInventory = ObjectPot;
        }
    }

    public void Cmd_SkillFinishConfirm()
    {
        // Cleared by any Complete on CurrectSpine, including the skill animation's own ending.
        if (SkillActive)
        {
            SkillActive = false;
        }
    }
}
