/*
 * Builds a whole normal burger level in code under one root UI object, with a managers child that
 * carries the level-wide components. After that come the HUD, the guest area, the orders, the
 * kitchen stations and the result wiring. Build runs strictly top to bottom, and the order
 * matters: the table inventory, the pack action, the PlayerDataManager and the hud, combo and area
 * objects must exist before Normal_Pests, SpecialGuests, Normal_Modes and Normal_Upgrades receive
 * them. A button that calls one of its own components is made with no callback and gets its
 * listener only after that component has been added. The internal helpers further down are open to
 * the rest of the assembly; PlainGuest and ResultPrefab are private to this class.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// A normal level: three lines of guests, the burger kitchen (bun, cheese and lettuce buttons, the
    /// fridge feeding the grill, the assembly table with its pack and empty buttons, the burger
    /// shelf), the drink machine with its shelf, the trash can, the coin pool prefabs, the HUD and
    /// the result panel prefab.
    /// </summary>
    static class MainScene_Normal
    {
        public static void Build()
        {
            // Ensure is called before SelectFirstLevelIfNone, which reads either
            // QuestData_Calculator.Instance or the 游戏数据 host object, and both run before any level
            // object is created.
            GameData.Ensure();
            SelectFirstLevelIfNone();

            var ui = Make.Go("关卡UI");

            // 管理器
            var managers = Make.Go("关卡管理", ui);
            // EventCenter is the first component placed on managers, ahead of every component
            // added after it.
            Make.Add<EventCenter>(managers);
            var global = Make.Add<GlobalInventory>(managers, g =>
            {
                // Sound effects and voice lines each get their own AudioSource, each on its own
                // child of managers.
                g.SoundEffectPlayer = Make.Add<AudioSource>(Make.Go("音效", managers));
                g.SpeakEffectPlayer = Make.Add<AudioSource>(Make.Go("语音", managers));
            });
            // The animation grid is a child of ui; AnimationRangeInfo gets it, and the combo's
            // like start point is later placed under it.
            var animationGrid = Make.Go("动画网格", ui);
            Make.Add<AnimationRangeInfo>(managers, a => a.Animation_Grid_Set = animationGrid);
            Make.Add<UI_SceneAnimater>(managers, a => a.SceneAnimator = Make.Animator(ui, "场景_默认", "场景_震动"));
            Make.Add<DailyManager>(managers);

            // 顶部信息
            var hud = Make.Go("顶部信息", ui);
            // The three main blocks stack vertically in ui's space: the hud at y 480, the guest
            // area at y 150 and the kitchen at y -350.
            hud.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 480);
            var quest = Make.Add<QuestEventManager>(managers, q =>
            {
                q.StartDelay = 1;
                q.QuestTime = 60;
                q.CountDown_Show = Make.Text("剩余时间", hud);
                q.CountDown_Bar = Make.Image("时间条", hud);
                q.Income_Show = Make.Text("本关收入", hud);
            });
            Make.Add<LvUp_Daily>(hud, d => d.DailyText = Make.Text("日历", hud));
            var coinEnd = Make.Go("金币终点", hud);
            // Coins and medals share the single coinEnd object, so both fly to the same HUD spot.
            Make.Add<CoinPoint>(managers, c => { c.CoinPos_Set = coinEnd; c.MedalPos_Set = coinEnd; });
            var tipText = Make.Text("提示文字", hud);
            Make.Add<TipManager>(managers, t => t.TipTime = 1.5f);
            // TipText is a non-public instance field, so it is set through reflection.
            // GetComponent returns the TipManager added on the previous line, because Build puts
            // no other TipManager on managers before it.
            typeof(TipManager).GetField("TipText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(managers.GetComponent<TipManager>(), tipText);

            // 连击
            var combo = Make.Go("连击", hud);
            // The like icon is built with no parent and only becomes a prefab at the end of the
            // combo setup. Its mover moves its own RectTransform and shows the Image added inline.
            var likePrefab = Make.Go("点赞");
            Make.Add<AnchoredPositionMover>(likePrefab, m => { m.MoveTime = 0.5f; m.UnitRect = likePrefab.GetComponent<RectTransform>(); m.IconArt = likePrefab.AddComponent<Image>(); });
            Make.Add<ComboManager>(combo, c =>
            {
                c.Active = true;
                c.CleanValue = 3;
                c.ComboEvent = new EventConditonInfo.PremiseEventInfo { PremiseEventID = "连击" };
                c.ComboIcon = Make.Go("连击图标", combo);
                c.KeepTime_Show = Make.Image("连击时间", c.ComboIcon);
                c.CurrectAnimator = Make.Animator(c.ComboIcon, "默认", "点赞动画");
                c.ComboShow = Make.Go("连击数", combo);
                c.ComboWord = Make.Text("连击数字", c.ComboShow);
                c.ComboAnimator = Make.Animator(c.ComboShow, "默认", "连击数动画");
                // Like icons start under the animation grid and end under the hud, two different
                // parents.
                c.FollowUnit = Make.Go("点赞起点", animationGrid);
                c.EndUnit = Make.Go("点赞终点", hud);
                c.LikeUnit_Prefab = Make.Prefab(likePrefab);
            });

            // 顾客区：客人、队伍、出入口、货币都在同一坐标空间
            var area = Make.Go("顾客区", ui);
            area.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 150);
            var guestGrid = Make.Go("顾客网格", area);
            var coinGrid = Make.Go("货币网格", area);
            Make.Add<CoinRangeInfo>(managers, c => c.Coin_Grid_Set = coinGrid);
            var players = Make.Add<PlayerDataManager>(managers, p =>
            {
                p.Guest_Grid = guestGrid;
                // Guests enter at x -1100 and leave at x 1100, both on y 0 of the area and outside
                // the three queue points.
                p.EnterPoint = Make.Place("入口", area, -1100, 0);
                p.ExitPoint = Make.Place("出口", area, 1100, 0);
                p.MaxLineGuestCount = 2;
                p.GuestCreatTime = new Vector2(8, 12);
                p.MinOrderCount = 1;
                p.MaxOrderCount = 2;
                p.CoinRandomValue = new Vector2(40, 20);
                p.GuestInfoList = new List<GuestInfo> { new GuestInfo { GuestType = 0, Guest_Prefab = PlainGuest(), GuestRate = 3 } };
                for (int i = 0; i < 3; i++)
                {
                    // For i = 0, 1, 2 the queue points fall at x -400, 0 and 400 on y 0, each
                    // queue spacing guests by (0, 150). Each coin drop point sits 150 below its
                    // queue.
                    p.GuestLineList.Add(new GuestLine { LineCount = i, LinePoint = Make.Place("队伍" + i, area, -400 + 400 * i, 0), LineSpace = new Vector2(0, 150) });
                    p.CoinPoint.Add(Make.Place("掉落点" + i, area, -400 + 400 * i, -150).gameObject);
                }
            });
            // The collection spot at (0, -150) coincides with drop point 掉落点1 under the middle
            // queue.
            Make.Place("收款区", area, 0, -150).gameObject.AddComponent<GuestAction_UI_CoinCollect>();

            // 订单
            Make.Add<OrderManager>(managers, o =>
            {
                // Two-argument Item leaves MaxCount at 0. An order's base is one bun and one
                // patty, plus up to BurgerExtraMax 2 extras drawn from cheese, lettuce or another
                // patty.
                o.BurgerBaseList = new List<Data_Trans> { Item("面包", 1), Item("肉饼", 1) };
                o.BurgerExtraList = new List<Data_Trans> { Item("芝士", 1), Item("生菜", 1), Item("肉饼", 1) };
                o.BurgerExtraMax = 2;
                o.BurgerBaseValue = 10;
                o.ExtraItemValue = 3;
                o.BurgerRate = 70;
                o.OtherOrderList = new List<OrderInfo> { new OrderInfo { OrderType = "饮料", Value = 6, OrderList = new List<Data_Trans> { Item("饮料", 1) } } };
            });

            // 厨房
            var kitchen = Make.Go("厨房", ui);
            kitchen.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -350);
            // The table starts empty; the third argument caps each item: bun 1, cooked patty 2,
            // cheese 1, lettuce 1.
            var table = Inventory("汉堡_操作台1", kitchen, Item("面包", 0, 1), Item("肉饼", 0, 2), Item("芝士", 0, 1), Item("生菜", 0, 1));
            // Each ingredient button has a null source and moves one item per press into the
            // table.
            Transport("面包按钮", kitchen, "面包", null, table);
            Transport("芝士按钮", kitchen, "芝士", null, table);
            Transport("生菜按钮", kitchen, "生菜", null, table);

            // The raw-patty stock holds at most 2, and the fridge button is its only feed here.
            var grillStock = Inventory("烤肉台_原料", kitchen, Item("生肉饼", 0, 2));
            Transport("肉饼冰箱", kitchen, "生肉饼", null, grillStock);
            var grill = Make.Button("烤肉台", kitchen, null);
            // The grill pulls 生肉饼 from grillStock and delivers 肉饼 into the table. It has two
            // cooking slots, each with its own image, matching the stock's cap of 2.
            var change = Make.Add<EventUnit_AutoChange>(grill.gameObject, a =>
            {
                a.ChangeTime = 4;
                a.PunishTime = 6;
                a.SourceInventory = grillStock;
                a.SourceItemID = "生肉饼";
                a.ProductItemID = "肉饼";
                a.TargetInventoryList = new List<EventUnit_Inventory> { table };
                a.Info_Show = Make.Text("烤台状态", grill.gameObject);
                for (int i = 0; i < 2; i++)
                    a.AutoChangeList.Add(new AutoChangeLogic { Art = Make.Image("烤位" + i, grill.gameObject) });
                a.CurrectSoundEffect = Make.Clip("铲起肉饼");
                a.WasteSoundEffect = Make.Clip("肉饼烤糊");
            });
            // The grill button was made with a null callback; it gets its listener only now that
            // EventUnit_AutoChange exists on its object.
            grill.onClick.AddListener(change.Cmd_ButtonDown_Active);
            Make.Add<UI_MouseSpatula>(Make.Go("锅铲", ui), s => s.SpatulaArt = s.gameObject.AddComponent<Image>());

            // Three shelf slots, each holding one burger.
            var burgerShelf = Shelves("汉堡货架", kitchen, 3);
            var pack = Make.Button("打包按钮", kitchen, null);
            // Packing reads the table and requires both a bun and a patty. The finished burger
            // becomes a DishPrefab instance placed on the burger shelf.
            var packAction = Make.Add<EventUnit_SerializationAction>(pack.gameObject, s =>
            {
                s.SourceInventory = table;
                s.NeedItemID = new List<string> { "面包", "肉饼" };
                s.OrderType = "汉堡";
                s.ProductInventoryID = "汉堡_货架";
                s.Product_Prefab = DishPrefab("汉堡");
                s.TargetShelves = burgerShelf;
                s.CurrectSoundEffect = Make.Clip("打包");
                s.WasteSoundEffect = Make.Clip("倒掉");
            });
            pack.onClick.AddListener(packAction.Cmd_ButtonDown_Active);
            // The empty button drives the same packAction through Cmd_ButtonDown_Clean, so packing
            // and emptying act on one component.
            Make.Button("倒掉按钮", kitchen, packAction.Cmd_ButtonDown_Clean);

            var machine = Inventory("饮料机", kitchen, Item("饮料", 0, 1));
            // Transport sets IntervalTime to 0.2; the drink button alone overrides it to 1 on the
            // returned component.
            Transport("饮料按钮", kitchen, "饮料", null, machine).IntervalTime = 1;
            var drinkShelf = Shelves("饮料货架", kitchen, 2);
            var cup = Make.Button("装杯按钮", kitchen, null);
            var cupAction = Make.Add<EventUnit_SerializationAction>(cup.gameObject, s =>
            {
                s.SourceInventory = machine;
                s.NeedItemID = new List<string> { "饮料" };
                s.OrderType = "饮料";
                s.ProductInventoryID = "饮料_货架";
                s.Product_Prefab = DishPrefab("饮料");
                s.TargetShelves = drinkShelf;
            });
            cup.onClick.AddListener(cupAction.Cmd_ButtonDown_Active);
            Make.Image("垃圾桶", kitchen);
            // The pests receive packAction, so this call must follow the pack setup.
            Normal_Pests.Build(players, area, packAction);

            // Special guests get direct access to the table and the raw-patty stock.
            SpecialGuests.Add(managers, hud, area, kitchen, players, table, grillStock);

            // 货币缓存池的预制体
            Resources.Add("Prefab/Coin", CoinPrefab());
            Resources.Add("Prefab/移动动画元件", Make.FlyPrefab());

            // 结算
            var finishGrid = Make.Go("结算网格", ui);
            var hpGrid = Make.Go("血量", hud);
            // When Normal_Modes.Finish returns false, the default finish info is added with the
            // result panel and HP prefabs. When it returns true, nothing is added here.
            if (!Normal_Modes.Finish(managers, hud, combo, finishGrid, hpGrid))
                Make.Add<QuestData_GameFinishInfo>(managers, f =>
                {
                    f.GameFinish_Prefab = ResultPrefab();
                    f.GameFinish_Grid = finishGrid.transform;
                    f.HP_Grid = hpGrid;
                    f.HP_Prefab = HpPrefab();
                });

            // Upgrades are built last, once the kitchen, area and PlayerDataManager are all in
            // place.
            Normal_Upgrades.Build(ui, kitchen, area, players);
        }

        /// <summary>Opened straight from the command line nothing is chosen yet: play the first level.</summary>
        static void SelectFirstLevelIfNone()
        {
            // The static instance is used when set; otherwise the component is found on the 游戏数据
            // host.
            var data = QuestData_Calculator.Instance ?? Host.Find("游戏数据").GetComponent<QuestData_Calculator>();
            // An already chosen level is left as it is.
            if (data.SelectQuestData != null) return;
            // Takes index 0 of both lists, so each must hold at least one entry or the indexer
            // throws.
            data.SelectQuestData = data.AllQuestData[0];
            data.SelectScoreInfo = data.AllScoreInfo[0];
        }

        /// <summary>
        /// The third argument is the capacity: Item("肉饼", 0, 2) is an empty slot that can hold two
        /// patties.
        /// </summary>
        internal static Data_Trans Item(string id, int count, int max = 0) => new Data_Trans { ID = id, Count = count, MaxCount = max };

        /// <summary>
        /// The id is used both as the GameObject's name and as the InventoryID. The items are
        /// copied into a new list, and the inventory shows its contents in a 内容 text child.
        /// </summary>
        internal static EventUnit_Inventory Inventory(string id, GameObject parent, params Data_Trans[] items) =>
            Make.Add<EventUnit_Inventory>(Make.Go(id, parent), i =>
            {
                i.InventoryID = id;
                i.ItemList = new List<Data_Trans>(items);
                i.Info_Show = Make.Text("内容", i.gameObject);
            });

        internal static EventUnit_Transport_Out Transport(string name, GameObject parent, string item, EventUnit_Inventory from, EventUnit_Inventory to)
        {
            // The button is created without a callback; the listener is attached once the
            // transport component exists on it.
            var button = Make.Button(name, parent, null);
            var t = Make.Add<EventUnit_Transport_Out>(button.gameObject, o =>
            {
                o.ItemID = item;
                o.ActiveCount = 1;
                o.IntervalTime = 0.2f;
                // from may be null, as in every call in this file.
                o.SourceInventory = from;
                o.TargetInventoryList = new List<EventUnit_Inventory> { to };
                o.ButtonArt = button.GetComponent<Image>();
                // The clip name is 拿取 followed by the item id, e.g. 拿取面包 for the bun button.
                o.CurrectSoundEffect = Make.Clip("拿取" + item);
            });
            button.onClick.AddListener(t.Cmd_ButtonDown_Active);
            return t;
        }

        internal static ShelvesManager Shelves(string name, GameObject parent, int count)
        {
            var shelf = Make.Go(name, parent);
            return Make.Add<ShelvesManager>(shelf, s =>
            {
                for (int i = 0; i < count; i++)
                    s.ShelveList.Add(new ShelveData { Icon_Grid = Make.Go(name + "_" + i, shelf), MaxCount = 1 });
            });
        }

        internal static GameObject DishPrefab(string type)
        {
            var dish = Make.Go(type);
            dish.AddComponent<Image>();
            // Dishes are draggable inventories with no InventoryID set here; type only names the
            // GameObject.
            Make.Add<EventUnit_Inventory>(dish, i =>
            {
                i.AbleDrag = true;
                i.Info_Show = Make.Text("内容", dish);
                i.WasteSoundEffect = Make.Clip("丢进垃圾桶");
            });
            return Make.Prefab(dish);
        }

        /// <summary>
        /// A guest's body, every guest prefab's base: order bubble, patience bar, tip icon, voices, the
        /// shared bounce animator and the Spine art "形象" (walk and idle; a special guest adds its own).
        /// </summary>
        internal static GameObject GuestBody(string name, out GuestAction action, bool voices = true)
        {
            var guest = Make.Go(name);
            guest.AddComponent<Image>();
            // The Spine child must keep the name 形象, because PlainGuest looks it up by that name.
            Make.Spine(Make.Go("形象", guest), new[] { "待机", "移动" });
            action = Make.Add<GuestAction>(guest, g =>
            {
                g.MoveSpeed = 600;
                g.BaseKeepTime = 25;
                g.KeepTimePerOrder = 8;
                g.SpecialAnimator = Make.Animator(guest, "通用动画_默认", "通用动画_弹跳");
            });

            var bubble = Make.Go("订单气泡", guest);
            // The dish icon is built with no parent and becomes the bubble's Icon_Prefab below.
            var icon = Make.Go("菜品图标");
            Make.Text("菜品", icon);
            Make.Add<GuestAction_UI_Order>(bubble, o =>
            {
                // This GetComponent returns the GuestAction added above, the same object handed
                // back through action.
                o.guestAction = guest.GetComponent<GuestAction>();
                o.OrderUnit = Make.Go("气泡", bubble, false);
                o.Order_Show = Make.Text("订单", o.OrderUnit);
                o.Icon_Grid = Make.Go("菜品网格", o.OrderUnit);
                o.Icon_Prefab = Make.Prefab(icon);
            });

            var bar = Make.Go("耐心条", guest);
            var timer = Make.Add<GuestAction_UI_Timer>(bar, t =>
            {
                t.Owner = guest.GetComponent<GuestAction>();
                t.KeepTimeUnit = Make.Go("耐心", bar, false);
                t.KeepTime_Show = Make.Image("耐心进度", t.KeepTimeUnit);
                t.BarAni = Make.Animator(bar, "耐心条_默认", "耐心条_震动");
            });
            // The tip icon is tied to the patience timer built just before it.
            Make.Add<GuestAction_Tip>(guest, t => { t.GuestTimer = timer; t.Icon = Make.Image("小费图标", guest).gameObject; });
            // When voices is false, no Guest_Audio is added at all. Otherwise phases 0, 1 and 2
            // each get one clip.
            if (voices) Make.Add<Guest_Audio>(guest, a =>
            {
                a.CurrectGuest = guest.GetComponent<GuestAction>();
                a.AudioList = new List<GuestAudio>
                {
                    new GuestAudio { CurrectPhase = 0, SpcialType = 0, CurrectAudio = new List<AudioClip> { Make.Clip("顾客_进店") } },
                    new GuestAudio { CurrectPhase = 1, SpcialType = 1, CurrectAudio = new List<AudioClip> { Make.Clip("顾客_点单") } },
                    new GuestAudio { CurrectPhase = 2, SpcialType = 2, CurrectAudio = new List<AudioClip> { Make.Clip("顾客_满意") } },
                };
            });
            return guest;
        }

        /// <summary>
        /// The plain guest: the body with the shared look driver GuestAction_Spine_PatrickStar, wired as on
        /// the special guests, on a skeleton with the 通用_ animations and the skin 客人/普通 it asks for.
        /// </summary>
        static GameObject PlainGuest()
        {
            var guest = GuestBody("顾客预制体_普通", out var action);
            // Find returns null if GuestBody's 形象 child is renamed, and GetComponent on it would
            // then throw.
            var spine = guest.transform.Find("形象").GetComponent<SkeletonGraphic>();
            foreach (var a in new[] { "通用_走动", "通用_待机", "通用_吃冰", "通用_找东西" }) spine.skeletonDataAsset.Data.FindAnimation(a);
            // The skin 客人/普通 is added to the skeleton data that the look driver reads.
            spine.skeletonDataAsset.Data.Skins.Add(new Spine.Skin("客人/普通"));
            Make.Add<GuestAction_Spine_PatrickStar>(guest, s =>
            {
                s.Action = action;
                s.CurrectSpine = spine;
                s.ArtRect = spine.transform;
            });
            return Make.Prefab(guest);
        }

        /// <summary>"Prefab/Coin": a pooled note, picked up by hover.</summary>
        internal static GameObject CoinPrefab(string name = "Coin")
        {
            // name only sets the root object's name; the default gives "Coin".
            var coin = Make.Go(name);
            var art = Make.Go("图案", coin);
            Make.Add<GuestAction_UI_Coin>(coin, c =>
            {
                c.Art = art;
                c.CoinImage = art.AddComponent<Image>();
                c.AutoGetEvent = new PremiseEventInfo { PremiseEventID = "自动拾取金币" };
                c.CoinVoice = Make.Clip("金币");
                c.CoinSprites = new List<CoinInfo>();
                // Four denominations, 1, 2, 5 and 10, each with sprite 钞票 plus its price (e.g.
                // 钞票5), all sized 80 by 40.
                foreach (int price in new[] { 1, 2, 5, 10 })
                    c.CoinSprites.Add(new CoinInfo { Price = price, SpriteInfo = Make.Sprite("钞票" + price), Size = new Vector2(80, 40) });
            });
            return Make.Prefab(coin);
        }

        /// <summary>"Prefab/移动动画元件": the icon that flies a collected coin to the HUD.</summary>
        public static GameObject HpPrefab()
        {
            var hp = Make.Go("血量图标");
            // HP_Lost is created with the extra false argument that HP_Full lacks.
            Make.Add<GameFinishInfo_HP>(hp, h => { h.HP_Full = Make.Image("有血", hp).gameObject; h.HP_Lost = Make.Image("失血", hp, false).gameObject; });
            return Make.Prefab(hp);
        }

        /// <summary>The result panel: takings, cost, stars, final coins, then the level-select and next-level buttons.</summary>
        static GameObject ResultPrefab()
        {
            var panel = Make.Go("结算界面");
            // This changer gets no SceneID here; the panel receives it as ChangeSceneUnit. The
            // second changer targets MapScene and drives the level-select button.
            var change = Make.Add<GC_ChangeScene>(Make.Go("场景切换", panel));
            var back = Make.Add<GC_ChangeScene>(Make.Go("返回地图", panel), c => c.SceneID = "MapScene");
            Make.Add<QuestData_GameFinishPanel>(panel, p =>
            {
                p.Star_1 = Make.Image("星星1", panel).gameObject;
                p.Star_2 = Make.Image("星星2", panel).gameObject;
                p.Star_3 = Make.Image("星星3", panel).gameObject;
                p.UIAnimator = Make.Animator(panel, "默认阶段", "第一阶段:2", "第二阶段:1.5", "星星出现:1.7", "一号星星移动:0.7", "二号星星移动:0.7", "三号星星移动:0.7", "第三阶段:1.5");
                p.NowInfo_Show = Make.Text("说明", panel);
                p.GetCoin_Show = Make.Text("数值", panel);
                p.QuestSelectButton = Make.Button("选关按钮", panel, back.Cmd_ChangeScene, false).gameObject;
                // The next-level button starts with a null callback and is wired after the panel
                // component exists.
                p.NextQuestButton = Make.Button("下一关按钮", panel, null, false).gameObject;
                p.NextQuestMask = Make.Image("下一关遮罩", panel, false).gameObject;
                p.MoneyAudio = Make.Clip("收钱");
                p.StarAudio = Make.Clip("星星");
                p.ChangeSceneUnit = change;
            });
            // The panel component is fetched after Add so that its NextQuestButton, assigned
            // inside the lambda, can be given Cmd_ButtonDown_NextQuest.
            var result = panel.GetComponent<QuestData_GameFinishPanel>();
            result.NextQuestButton.GetComponent<Button>().onClick.AddListener(result.Cmd_ButtonDown_NextQuest);
            return Make.Prefab(panel);
        }
    }
}
