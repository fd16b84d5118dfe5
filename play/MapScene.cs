/*
 * Builds the map scene's UI tree in code under one root: a button manager, a loading bar, a scene
 * changer with its enter effect, and the map panel. The panel's MapSelect_Manager is made before
 * the area loop, so each area button can reference it and be appended to its MapButtons list. The
 * area and mode loops take their counts from GameData. The hidden workshop panel goes to
 * WorkShopScene.Entry, WorkShow_Panel and ButtonManager.Panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>The map (area select): areas, mode tabs, infinity, currencies, workshop, the car.</summary>
    static class MapScene
    {
        /// <summary>
        /// Indexed by map number in the area loop, so it needs an entry for every map from 0 to
        /// GameData.IceMap; map 2, for example, needs 6.
        /// </summary>
        public static readonly int[] NeedLvUpPoint = { 0, 3, 6 };

        public static void Build()
        {
            GameData.Ensure();
            var ui = Make.Go("界面UI");
            var buttons = Make.Add<ButtonManager>(ui);

            var loading = Make.Go("加载界面", ui);
            // The loader sits on the root rather than on its panel; it is handed the panel and the
            // bar image inside it.
            Make.Add<LoadBar_Manager>(ui, l => { l.LoadPanel = loading; l.LoadBar = Make.Image("加载条", loading); });

            var change = Make.Add<GC_ChangeScene>(Make.Go("场景切换", ui));
            // Shares the scene changer's object and gets it as ChangeSceneUnit; every area
            // button's MapSceneUnit points here too.
            var enter = Make.Add<UIEffect_MapScene>(change.gameObject, e =>
            {
                e.ChangeSceneUnit = change;
                e.EnterMask = Make.Go("进入遮罩", change.gameObject, false);
            });

            var start = Make.Go("地图界面", ui);
            // The default state lasts 1 s, 进场动效 1.5 s and 进场动效2 1 s.
            var startAni = Make.Animator(start, "默认状态", "进场动效:1.5", "进场动效2:1");
            // With Active set, FirstEnter chooses the entry effect: false leads to 进场动效 and true
            // to 进场动效2, so only one of the two transitions can fire.
            Make.Transition(startAni, "默认状态", "进场动效", "Active", "!FirstEnter");
            Make.Transition(startAni, "默认状态", "进场动效2", "Active", "FirstEnter");

            var car = Make.Go("小车", start, false);
            // The car starts hidden at (-600, -300); its single move point, (-200, -300), lies 400
            // to the right on the same row.
            car.GetComponent<RectTransform>().anchoredPosition = new Vector2(-600, -300);
            var carAni = Make.Animator(car, "车_默认");
            var carMove = Make.Add<UIEffect_MapScene_CarMove>(car, c =>
            {
                c.CarRect = car.GetComponent<RectTransform>();
                c.MovePoints = new List<Vector2> { new Vector2(-200, -300) };
            });

            var manager = Make.Add<MapSelect_Manager>(start, m =>
            {
                m.StartAnimator = startAni;
                m.CarUnit = car;
                m.CarUnit_Ani = carAni;
                m.CarMoveLogic = carMove;
                m.Mask = Make.Go("遮罩", start, false);
                m.UnlockTipWord = Make.Text("解锁提示", start);
                // Starts empty so the area loop can append each button.
                m.MapButtons = new List<MapSelect_Button>();
            });

            // The bound is inclusive, so there is one area per map from 0 to GameData.IceMap.
            // Capturing map in the setter is fine because Make.Add runs it at once, before the
            // loop moves on.
            for (int map = 0; map <= GameData.IceMap; map++)
            {
                var area = Make.Go("地图按钮_" + map, start);
                var b = Make.Add<MapSelect_Button>(area, a =>
                {
                    a.Manager = manager;
                    a.MapTypeID = map;
                    a.NeedLvUpPoint = NeedLvUpPoint[map];
                    a.AreaIcon = area.AddComponent<Image>();
                    a.AbleSelectMark = Make.Image("可选标志", area);
                    a.AbleSelectColor = new List<Color> { Color.white, new Color(0.5f, 0.5f, 0.5f) };
                    a.LockMark = Make.Image("锁", area);
                    a.LvUpInfo = Make.Go("升级进度", area);
                    a.LvUpInfo_Bar = Make.Image("进度条", a.LvUpInfo);
                    a.LvUpInfo_Rate = Make.Text("进度", a.LvUpInfo);
                    a.IconAniInfo = Make.Animator(area, "默认", "选中");
                    a.MapSceneUnit = enter;
                });
                // The listener is added only after the MapSelect_Button exists, because the
                // listener is one of its methods.
                area.AddComponent<Button>().onClick.AddListener(b.Cmd_ButtonDown_SelectMap);
                manager.MapButtons.Add(b);
            }

            for (int mode = 0; mode < GameData.Modes; mode++)
            {
                // A null handler adds no listener; the tab's handler is added once its
                // QuestData_ChangePlayMode exists.
                var tab = Make.Button("模式_" + mode, start, null);
                var t = Make.Add<QuestData_ChangePlayMode>(tab.gameObject, p =>
                {
                    p.Manager = manager;
                    p.PlayMode = mode;
                    p.LockMark = Make.Image("锁", tab.gameObject);
                    p.Select_Show = Make.Image("选中", tab.gameObject);
                    p.Select_Ani = Make.Animator(tab.gameObject, "模式选择_默认", "模式选择_选中");
                });
                tab.onClick.AddListener(t.Cmd_ChangePlayMode);
            }

            var infinity = Make.Button("无尽模式", start, null);
            var inf = Make.Add<MapSelect_Infinity>(infinity.gameObject, i =>
            {
                i.BaseIcon = infinity.GetComponent<Image>();
                i.LockIcon = Make.Image("锁", infinity.gameObject);
                i.CurrectColor = new[] { Color.white, new Color(0.5f, 0.5f, 0.5f) };
            });
            infinity.onClick.AddListener(inf.Cmd_ButtonDown_InfinityMode);
            Make.Add<RogueMode_DataTransmitter>(infinity.gameObject, r =>
            {
                // This is the scene name whose suffix Normal_Modes.Finish tests to choose the
                // Infinity settlement.
                r.RogueSceneID = "MainScene_Infinity";
                r.RogueQuestData = new QuestData { MapMode = -1, TrueQuestNum = 100, StarScore_1 = 100, StarScore_2 = 200, StarScore_3 = 300, HPLimit = true };
            });

            Make.Button("抽奖", start, manager.Cmd_ExtraInfoShow_Lottery);
            Make.Button("未开放", start, manager.Cmd_ExtraInfoShow_lock);
            Make.Button("敬请期待", start, () => manager.Cmd_ExtraInfoShow(1, 0));

            var coins = Make.Go("货币", start);
            Make.Add<QuestData_Coin_Show>(coins, c => c.Coin_Show = Make.Text("金币", coins));
            Make.Add<QuestData_Candy_Show>(coins, c => c.Candy_Show = Make.Text("糖果", coins));
            Make.Add<QuestData_ChinaCoin_Show>(coins, c => c.ChinaCoin_Show = Make.Text("铜钱", coins));

            Make.Add<WorkShop_Manager>(start, w => w.Open = true);
            var workshopPanel = Make.Go("工坊面板", ui, false);
            // Fetches the workshop manager that was just added to the map panel and passes it
            // along with the hidden panel.
            WorkShopScene.Entry(start.GetComponent<WorkShop_Manager>(), workshopPanel);
            Make.Add<WorkShow_Panel>(ui, w => w.WorkShopPanels = new List<GameObject> { workshopPanel });
            var workshop = Make.Button("工坊按钮", start, null);
            var status = Make.Add<WorkShop_ButtonStatus>(workshop.gameObject, w => w.button = workshop);
            workshop.onClick.AddListener(status.Cmd_ButtonDown);

            var reset = Make.Button("重置选择", start, null);
            reset.onClick.AddListener(Make.Add<MapSelect_Reset>(reset.gameObject).Cmd_ButtonDown_ResetAreaSelect);
            var test = Make.Button("解锁本图", start, null);
            test.onClick.AddListener(Make.Add<MapSelect_Test>(test.gameObject).Cmd_UnlockQuestData);
            Make.Add<MapSelect_UICreator>(start);
            Make.Add<EnterStatus>(start);

            // Set last, once the workshop panel exists.
            buttons.Panels = new List<GameObject> { workshopPanel };
            var back = Make.Button("返回按钮", ui, null);
            back.onClick.AddListener(Make.Add<UI_BackButton>(back.gameObject).Cmd_ButtonDown_Back);
        }
    }
}
