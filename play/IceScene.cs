/*
 * Builds the ice-cream level's object tree in code: the managers, a top bar, a guest area with
 * three lines and five guest kinds, a jellyfish, the kitchen and a result panel prefab. At the end
 * it hands the UI, the managers and the kitchen to IceUpgrades.Build. Parts are joined in two
 * ways. Direct references are set in each Make.Add callback, such as the quest manager shared by
 * both top-bar displays and the tub and pull lists shared by the machine and the flavour stations.
 * ID strings repeat the names of objects made here: the cup's inventory, the two racks, and the
 * target IDs of guests and bin. Guests, coins, order icons and the result panel are built as loose
 * objects and made into prefabs with Make.Prefab.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The ice-cream level (one day of the ice shop): three lines of ice guests (plain, anchovy,
    /// Patrick Star, Mrs Puff, Sandy), the ice-cream machine refilling four tubs, four flavour
    /// stations, four topping jars, the cone and box racks, the assembly cup with the spoon, the bin,
    /// the jellyfish, the clock and takings, and the day's result panel prefab.
    /// </summary>
    static class IceScene
    {
        public const string Name = "MainScene_Icecream";
        /// <summary>
        /// Topping item IDs. Each jar's name drops their first three characters, so "冰淇淋星星" makes
        /// the jar 小料_星星.
        /// </summary>
        static readonly string[] Toppings = { "冰淇淋星星", "冰淇淋华夫饼", "冰淇淋樱桃", "冰淇淋香蕉" };
        static readonly string[] Flavours = { "草莓酱", "巧克力酱", "抹茶酱", "芒果酱" };
        /// <summary>
        /// Four colours, handed as this one list to every tub's pull and to every order icon.
        /// </summary>
        static readonly List<Color> FavorColors = new List<Color> { new Color(1, 0.6f, 0.7f), new Color(0.5f, 0.3f, 0.2f), new Color(0.6f, 0.9f, 0.5f), new Color(1, 0.9f, 0.4f) };

        public static void Build()
        {
            GameData.Ensure();
            var ui = Make.Go("冰淇淋关卡UI");

            // 管理器
            var managers = Make.Go("冰淇淋关卡管理", ui);
            Make.Add<EventCenter>(managers);
            Make.Add<GlobalInventory>(managers, g =>
            {
                // The sound and voice players each sit on their own child of the managers object.
                g.SoundEffectPlayer = Make.Add<AudioSource>(Make.Go("音效", managers));
                g.SpeakEffectPlayer = Make.Add<AudioSource>(Make.Go("语音", managers));
            });
            var animationGrid = Make.Go("动画网格", ui);
            Make.Add<AnimationRangeInfo>(managers, a => a.Animation_Grid_Set = animationGrid);
            Make.Add<DailyManager>(managers);
            Make.Add<LvUpData>(managers, l => l.LvUpInfoList = new List<LvUpInfo>());
            // Kept in a variable so the clock and takings displays below get this same quest
            // manager by reference.
            var quest = Make.Add<IceQuestEventManager>(managers, q => { q.StartDelay = 1; q.QuestTime = 120; });
            Make.Add<IcePlayerSpeedManager>(managers);
            Make.Add<EventUnit_IcecreamInventory_SandLogic>(managers);
            Make.Add<IceOrderCombiner>(managers, c =>
            {
                c.OriginalIngredientsData = new List<Data_Trans>();
                foreach (var id in Toppings) c.OriginalIngredientsData.Add(new Data_Trans { ID = id, MaxCount = 1 });
                c.Icecream_BaseValue = 5;
                c.IcecreamExtraValue = new List<int> { 0, 1, 2, 3 };
                // 本场景没有松饼台，不点松饼
                c.PancakeRange = 0;
                c.PancakeData = new Data_Trans { ID = "松饼", Count = 1 };
            });

            // 顶部信息：日期、时钟、收入、勋章
            var hud = Make.Go("顶部信息", ui);
            hud.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 480);
            Make.Add<UI_CountDownShow_Icecream>(hud, c =>
            {
                c.QuestManager = quest;
                c.DailyText = Make.Text("日期", hud);
                c.TimeText = Make.Text("时间", hud);
                c.WorkTime = new Vector2(540, 1260);
            });
            Make.Add<UI_IncomeShow_Icecream>(hud, i =>
            {
                i.QuestManager = quest;
                i.Value_Show = Make.Text("收入", hud);
                i.Medal_Show = Make.Text("勋章", hud);
            });
            // The two end points for collected coins and medals sit under the top bar.
            Make.Add<CoinPoint>(managers, c => { c.CoinPos_Set = Make.Go("金币终点", hud); c.MedalPos_Set = Make.Go("勋章终点", hud); });

            // 顾客区：客人、队伍、出入口、货币、水母在同一坐标空间
            var area = Make.Go("顾客区", ui);
            area.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 150);
            var guestGrid = Make.Go("顾客网格", area);
            var coinGrid = Make.Go("货币网格", area);
            Make.Add<CoinRangeInfo>(managers, c => c.Coin_Grid_Set = coinGrid);
            // One coin and one medal prefab, shared by all five guest prefabs.
            var coin = CoinPrefab("金币", false);
            var medal = CoinPrefab("勋章", true);
            Make.Add<IcePlayerDataManager>(managers, p =>
            {
                p.Guest_Grid = guestGrid;
                p.EnterPoint = Make.Place("入口", area, -1100, 0);
                p.ExitPoint = Make.Place("出口", area, 1100, 0);
                p.MaxLineGuestCount = 2;
                p.GuestCreatTime = new Vector2(6, 10);
                p.MedalRate_Package = 20;
                // Entrance and exit sit at x -1100 and 1100. Line i stands at -400 + 400 * i,
                // which gives -400, 0 and 400, and its drop point sits 120 below at the same x.
                // GuestLineList and CoinPoint are filled together, so entry i of one belongs with
                // entry i of the other.
                for (int i = 0; i < 3; i++)
                {
                    p.GuestLineList.Add(new IceGuestLine { LinePoint = Make.Place("队伍" + i, area, -400 + 400 * i, 0) });
                    p.CoinPoint.Add(Make.Place("掉落点" + i, area, -400 + 400 * i, -120).gameObject);
                }
                // Guest types 0, 1, 3, 4 and 5, with no type 2. The plain guest has rate 3 against
                // 1 for each other kind, and the last three are marked special. Type 4 is also the
                // type that Mrs Puff's skin list names.
                p.GuestInfoList = new List<GuestInfo>
                {
                    new GuestInfo { GuestType = 0, GuestRate = 3, Guest_Prefab = BaseGuest(coin, medal) },
                    new GuestInfo { GuestType = 1, GuestRate = 1, Guest_Prefab = FishGuest(coin, medal) },
                    new GuestInfo { GuestType = 3, GuestRate = 1, Special = true, Guest_Prefab = PatrickGuest(coin, medal) },
                    new GuestInfo { GuestType = 4, GuestRate = 1, Special = true, Guest_Prefab = PuffGuest(coin, medal) },
                    new GuestInfo { GuestType = 5, GuestRate = 1, Special = true, Guest_Prefab = SandyGuest(coin, medal) },
                };
            });
            // The jellyfish is a child of the guest area, so its move range uses the same
            // coordinates as the lines and guests.
            Jellyfish(area);

            // 厨房
            var kitchen = Make.Go("冰淇淋厨房", ui);
            kitchen.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -350);

            // 组装台：放包装，加冰淇淋球和小料，拖去客人或垃圾桶
            var cupGo = Make.Go("组装台冰淇淋", kitchen);
            // This inventory ID is the string each tub's single-scoop logic names as
            // IcecreamInventoryID, which is how button scoops reach this cup.
            var cupInventory = Make.Add<EventUnit_Inventory>(cupGo, i => { i.InventoryID = "组装台冰淇淋"; i.Info_Show = Make.Text("内容", cupGo); });
            var cup = Make.Add<EventUnit_IcecreamInventory>(cupGo, c =>
            {
                c.BaseInventory = cupInventory;
                c.IcecreamAnimator = Make.Animator(cupGo, "组装台冰淇淋_默认", "组装台冰淇淋_呼吸", "组装台冰淇淋_晃动:0.5");
                c.ConeArt = Make.Image("甜筒", cupGo);
                c.BoxArt = Make.Image("冰淇淋盒", cupGo);
                // The cup's own image comes first, so ArtList[1] is the cone art and ArtList[2]
                // the box art, the same numbers the cone and box racks pass to
                // Cmd_ButtonDown_Package.
                c.ArtList = new List<Image> { cupGo.AddComponent<Image>(), c.ConeArt, c.BoxArt };
            });
            // Breathing is entered when the 呼吸 condition holds and left for the default state on
            // !呼吸.
            Make.Transition(cup.IcecreamAnimator, null, "组装台冰淇淋_呼吸", "呼吸");
            Make.Transition(cup.IcecreamAnimator, "组装台冰淇淋_呼吸", "组装台冰淇淋_默认", "!呼吸");
            // 出餐口总有空位，组装台的按钮就一直可用：按住（点一下）组装台再拖
            var hatch = Make.Add<EventUnit_Inventory>(Make.Go("出餐口", kitchen), i => { i.InventoryID = "出餐口"; i.ItemList = new List<Data_Trans> { new Data_Trans { ID = "出餐" } }; });
            // The hold targets the hatch, whose item list names 出餐 with no count or maximum set;
            // the cup's Button does nothing but start this hold.
            var hold = Make.Add<EventUnit_Transport_Out>(cupGo, t => { t.ItemID = "出餐"; t.ActiveCount = 0; t.TargetInventoryList = new List<EventUnit_Inventory> { hatch }; });
            cupGo.AddComponent<Button>().onClick.AddListener(hold.Cmd_ButtonDown_Active);
            // The order confirm is driven by that same hold. Its AreaID 顾客 equals the TargetID
            // that Guest gives every guest's ButtonTarget, and it gets its own Canvas on the cup.
            Make.Add<EventUnit_Sp_IceOrderConfirm>(cupGo, s =>
            {
                s.ButtonEvent = hold;
                s.AreaID = "顾客";
                s.UnitCanvas = cupGo.AddComponent<Canvas>();
                s.CurrectSoundEffect = Make.Clip("送出冰淇淋");
                s.RubbishSoundEffect = Make.Clip("倒进垃圾桶");
                s.ActiveEvent = new PremiseEventInfo { PremiseEventID = "" };
            });
            // Only this one cup is listed.
            Make.Add<EventUnit_IcecreamInventory_SetAlpha>(managers, a => a.IcecreamInventoryList = new List<EventUnit_IcecreamInventory> { cup });
            // The bin is a drop target with ID 垃圾桶.
            Make.Add<ButtonTarget>(Make.Image("垃圾桶", kitchen).gameObject, t => t.TargetID = "垃圾桶");

            // The rack names 甜筒架 and 盒子架 are the ConeAnimator_ObjID and BoxAnimator_ObjID strings
            // every source below is given; each rack also gets an animator with a shake state.
            var cone = Make.Button("甜筒架", kitchen, () => cup.Cmd_ButtonDown_Package(1));
            Make.Animator(cone.gameObject, "默认", "通用_震动:0.5");
            var box = Make.Button("盒子架", kitchen, () => cup.Cmd_ButtonDown_Package(2));
            Make.Animator(box.gameObject, "默认", "通用_震动:0.5");

            // 冰淇淋桶，冰淇淋机往里补货
            var tubs = new List<EventUnit_Inventory>();
            var pulls = new List<EventUnit_Icecream_Pull>();
            // The scoop image in the spoon starts disabled. The spoon component sits on the 勺子
            // parent and collects every tub's scoop button in the loop below.
            var spoonArt = Make.Image("勺中冰淇淋", Make.Go("勺子", kitchen));
            spoonArt.enabled = false;
            var spoon = Make.Add<UI_Icecream_Spoon>(spoonArt.transform.parent.gameObject, s => s.Spoon_Inside_Art = spoonArt);
            // Four tubs, 冰淇淋台_1 to 冰淇淋台_4, each starting full with 4 of 4 scoops. Each gets a pull
            // holding its flavour, a drag source, the 冰淇淋库 drop target, and a 挖球 button whose
            // Transport_Out serves both the spoon and the single-scoop logic.
            for (int n = 1; n <= 4; n++)
            {
                var tub = Make.Go("冰淇淋台_" + n, kitchen);
                // Inventory uses the object's name as the InventoryID, so this tub's ID is 冰淇淋台_n;
                // the machine later reads these IDs back from the tub list.
                var stock = Inventory(tub, "冰淇淋球", 4, 4);
                var pull = Make.Add<EventUnit_Icecream_Pull>(tub, p =>
                {
                    p.CurrectInventory = stock;
                    p.ItemID = "冰淇淋球";
                    p.IcecreamArt = Make.Image("冰淇淋", tub);
                    p.FavorColor = FavorColors;
                });
                var tubAni = Make.Animator(tub, "默认", "触发:0.3");
                // Tubs pass no icon grid; only the topping jars have one.
                Make.Add<EventUnit_Icecream_GetSource>(tub, g => { Source(g, stock, "冰淇淋球", tubAni, null); g.IcecreamFaverInfo = pull; });
                Make.Add<ButtonTarget>(tub, t => t.TargetID = "冰淇淋库");
                var scoop = Make.Button("挖球", tub, null);
                // This Transport_Out lives on the 挖球 child, separate from the one Source put on
                // the tub itself.
                var scoopButton = Make.Add<EventUnit_Transport_Out>(scoop.gameObject);
                scoop.onClick.AddListener(scoopButton.Cmd_ButtonDown_Active);
                spoon.ScoopButtons.Add(scoopButton);
                Make.Add<EventUnit_Icecream_GetSource_Single>(tub, g =>
                {
                    g.CurrectInventory = stock;
                    g.ButtonLogics = new[] { new EventUnit_Icecream_GetSource_Single.ButtonActionType { Button = scoopButton, CurrectType = 2 } };
                    g.SourceID = "冰淇淋球";
                    g.IcecreamInventoryID = "组装台冰淇淋";
                    g.IcecreamFaverInfo = pull;
                    g.CurrectAnimator = tubAni;
                    g.ConeAnimator_ObjID = "甜筒架";
                    g.BoxAnimator_ObjID = "盒子架";
                    g.CurrectSoundEffect = Make.Clip("挖球");
                    g.UnableSoundEffect = Make.Clip("不能加");
                });
                // The inventories become the machine's output targets, and the pulls go to the
                // flavour stations and the flavour manager.
                tubs.Add(stock);
                pulls.Add(pull);
            }
            // Called after the loop, so the machine receives all four tubs.
            Machine(kitchen, tubs);

            // 口味台：拖到桶上，或点按钮给第一个原味的桶加口味
            for (int n = 1; n <= 4; n++)
            {
                // Station n holds Flavours[n - 1] and sets FavorID n, so station 1 holds 草莓酱 with
                // FavorID 1, starting at 20 of 20.
                var station = Make.Go("口味台_" + n, kitchen);
                var stock = Inventory(station, Flavours[n - 1], 20, 20);
                var look = Make.Add<EventUnit_Transport_Out>(station);
                var ani = Make.Animator(station, "默认", "触发:0.3");
                // The drag logic and the click logic share the station's stock, look unit and
                // animator, so both draw on the same 20.
                Make.Add<EventUnit_Icecream_GetFavor>(station, f =>
                {
                    f.CurrectInventory = stock;
                    f.ButtonLogic = look;
                    f.SourceID = Flavours[n - 1];
                    f.FavorID = n;
                    f.CurrectAnimator = ani;
                });
                var click = Make.Add<EventUnit_Icecream_GetFavor_Click>(station, f =>
                {
                    f.CurrectInventory = stock;
                    f.ButtonLogic = look;
                    f.SourceID = Flavours[n - 1];
                    f.FavorID = n;
                    // The click logic gets all four pulls to choose a tub from.
                    f.IcecreamFaverInfoList = pulls;
                    f.CurrectAnimator = ani;
                    f.CurrectSoundEffect = Make.Clip("加口味");
                });
                // The 加口味 button calls the click logic directly.
                Make.Button("加口味", station, click.Cmd_ChangeFavor);
            }
            // The flavour manager gets the same list object as the stations, not a copy.
            Make.Add<EventUnit_Icecream_GetFavor_Manager>(managers, m => m.FavorList = pulls);

            // 小料罐：拖到组装台上
            foreach (var id in Toppings)
            {
                var jar = Make.Go("小料_" + id.Substring(3), kitchen);
                // Each jar starts full with 8 of 8.
                var stock = Inventory(jar, id, 8, 8);
                var grid = Make.Go("图标", jar);
                // The icon template is made with no parent and turned into a prefab, so it is not
                // part of the jar's tree; the jar's 图标 child is given as the grid.
                var icon = Make.Go("小料图标");
                icon.AddComponent<Image>();
                Make.Add<UI_IconRangeShow_WebGrid>(jar, w =>
                {
                    w.CurrectInventory = stock;
                    w.ItemID = id;
                    w.Icon_Prefab = Make.Prefab(icon);
                    w.Icon_Grid = grid;
                    w.Selection = Make.Image("选中框", jar, false).gameObject;
                });
                // Unlike the tubs, the jar's source gets the jar's WebGrid.
                Make.Add<EventUnit_Icecream_GetSource>(jar, g => Source(g, stock, id, Make.Animator(jar, "默认", "触发:0.3"), jar.GetComponent<UI_IconRangeShow_WebGrid>()));
            }

            // 货币飞行图标和结算
            Resources.Add("Prefab/移动动画元件", Make.FlyPrefab());
            var finishGrid = Make.Go("结算网格", ui);
            Make.Add<QuestData_GameFinishInfo_Ice>(managers, f =>
            {
                f.GameFinish_Prefab = ResultPrefab();
                f.GameFinish_Grid = finishGrid.transform;
            });
            // Built last, once the UI, managers and kitchen already exist.
            IceUpgrades.Build(ui, managers, kitchen);
        }

        /// <summary>
        /// Sets the starting count and the maximum together; Info_Show is a 内容 text child of the
        /// same object.
        /// </summary>
        static EventUnit_Inventory Inventory(GameObject go, string item, int count, int max) =>
            Make.Add<EventUnit_Inventory>(go, i =>
            {
                i.InventoryID = go.name;
                i.ItemList = new List<Data_Trans> { new Data_Trans { ID = item, Count = count, MaxCount = max } };
                i.Info_Show = Make.Text("内容", go);
            });

        /// <summary>A drag station: its look button, its stock, the cone and box racks that shake for a missing package.</summary>
        static void Source(EventUnit_Icecream_GetSource g, EventUnit_Inventory stock, string id, Animator ani, UI_IconRangeShow_WebGrid grid)
        {
            g.CurrectInventory = stock;
            // Reuses a Transport_Out already on the station, else adds one, as the station's look
            // unit.
            g.ButtonLogic = g.GetComponent<EventUnit_Transport_Out>() ?? g.gameObject.AddComponent<EventUnit_Transport_Out>();
            g.SourceID = id;
            g.CurrectAnimator = ani;
            // The names of the two racks built in Build.
            g.ConeAnimator_ObjID = "甜筒架";
            g.BoxAnimator_ObjID = "盒子架";
            g.WebGrid = grid;
        }

        /// <summary>
        /// The machine: when the tubs have room for more than its store holds it brings a bucket in,
        /// makes a batch into its store and, cleaning up, fills the tubs from it.
        /// </summary>
        static void Machine(GameObject kitchen, List<EventUnit_Inventory> tubs)
        {
            // The store holds at most 4 scoops and starts with no count set. Start moves 4 scoops
            // into the store 0.05 seconds apart and has no source inventory; output moves 4 from
            // the store into the tubs 0.25 seconds apart.
            var machine = Make.Go("冰淇淋机", kitchen);
            var store = Make.Add<EventUnit_Inventory>(Make.Go("冰淇淋机_储存", machine), i =>
            {
                i.InventoryID = "冰淇淋机_储存";
                i.ItemList = new List<Data_Trans> { new Data_Trans { ID = "冰淇淋球", MaxCount = 4 } };
                i.Info_Show = Make.Text("内容", i.gameObject);
            });
            var start = Make.Add<EventUnit_Transport_Out>(Make.Go("开始制造", machine), t =>
            {
                t.ItemID = "冰淇淋球";
                t.ActiveCount = 4;
                t.IntervalTime = 0.05f;
                t.TargetInventoryList = new List<EventUnit_Inventory> { store };
                t.CurrectSoundEffect = Make.Clip("冰淇淋机_制作");
            });
            var output = Make.Add<EventUnit_Transport_Out>(Make.Go("出库", machine), t =>
            {
                t.ItemID = "冰淇淋球";
                t.ActiveCount = 4;
                t.IntervalTime = 0.25f;
                t.SourceInventory = store;
                t.TargetInventoryList = tubs;
                t.CurrectSoundEffect = Make.Clip("冰淇淋机_出库");
            });
            Make.Add<EventUnit_IcecreamMeshine>(machine, m =>
            {
                m.HoldTime = 1;
                m.CompareInventory_In_ID = new List<string>();
                // The comparison is given the tubs' IDs, 冰淇淋台_1 to 冰淇淋台_4, and the store's ID as
                // strings, while both inventory lists are left empty.
                foreach (var tub in tubs) m.CompareInventory_In_ID.Add(tub.InventoryID);
                m.CompareItemID_In = "冰淇淋球";
                m.CompareInventory_In = new List<EventUnit_Inventory>();
                m.CompareInventory_Out_ID = new List<string> { "冰淇淋机_储存" };
                m.CompareItemID_Out = "冰淇淋球";
                m.CompareInventory_Out = new List<EventUnit_Inventory>();
                m.CurrectOut_Start = start;
                m.CurrectOut_Out = output;
                m.IcecreamAnimator = Make.Animator(machine, "冰淇淋机_默认", "冰淇淋机_冰淇淋桶移动:1", "冰淇淋机_制作冰淇淋:1", "冰淇淋机_清理:1.2");
                // 不挂前提事件：一批做进储存，机器就出库
                m.Event_IcecreamCraftComplete = new PremiseEventInfo { PremiseEventID = "" };
            });
        }

        /// <summary>The jellyfish: wanders over the guests, sometimes stings a head guest away; a tap kills it.</summary>
        static void Jellyfish(GameObject area)
        {
            var go = Make.Go("水母", area);
            var rect = go.GetComponent<RectTransform>();
            // Starts 350 above the area's centre and moves within x -800 to 800 and y -100 to 400
            // at speed 200; HurtPersent is 10.
            rect.anchoredPosition = new Vector2(0, 350);
            var j = Make.Add<JellyFishActicon_Ice>(go, f =>
            {
                f.MoveRange = new List<Vector2> { new Vector2(-800, -100), new Vector2(800, 400) };
                f.MoveSpeed = 200;
                f.JellyfishRect = rect;
                f.HurtPersent = 10;
                f.CurrectSpine = Make.Spine(Make.Go("美术", go), new[] { "移动", "蛰人:0.5" });
                f.Jellyfish_Kill = Make.Clip("水母被捏死");
            });
            // A tap on the jellyfish's Button calls its kill command.
            go.AddComponent<Button>().onClick.AddListener(j.Cmd_ButtonDown_Kill);
        }

        /// <summary>What every ice guest has: its logic, drop target, bounce animator, order bubble and patience bar.</summary>
        static IceGuestAction Guest(string name, GameObject coin, GameObject medal, out GameObject art)
        {
            // Built with no parent, as the source of a prefab each caller makes. MoveSpeed 600 and
            // KeepTime 40 are the same for all five kinds; each kind adds its own spine logic to
            // the returned action and sets its own flags.
            var guest = Make.Go(name);
            var action = Make.Add<IceGuestAction>(guest, g =>
            {
                g.MoveSpeed = 600;
                g.KeepTime = 40;
                g.Coin_Prefab = coin;
                g.Medal_Prefab = medal;
                g.SpecialAnimator = Make.Animator(guest, "通用动画_默认", "通用动画_弹跳");
            });
            // Drop target 顾客, the AreaID that the cup's order confirm uses.
            Make.Add<ButtonTarget>(guest, t => t.TargetID = "顾客");
            // The art child is handed out so each kind puts its skeleton on it.
            art = Make.Go("美术", guest);

            var bubble = Make.Go("订单", guest);
            var unit = Make.Go("气泡", bubble, false);
            Make.Add<IceGuestAction_UI_Order>(bubble, o =>
            {
                o.guestAction = action;
                o.OrderUnit = unit;
                o.Selection_BG = Make.Image("背景", unit).GetComponent<RectTransform>();
                o.Icon_Grid_Big = Make.Go("图标", unit);
                o.Icon_Prefab_Big = OrderIconPrefab();
                o.OrderAni = Make.Animator(unit, "订单_正常", "订单_满足需求");
            });

            var bar = Make.Go("耐心条", guest);
            var keep = Make.Go("耐心", bar, false);
            Make.Add<IceGuestAction_UI_Timer>(bar, t =>
            {
                t.Owner = action;
                t.KeepTimeUnit = keep;
                t.KeepTime_Show = Make.Image("进度", keep);
                t.TipMark = Make.Image("小费", keep);
                t.BaseColor_G = new Color(0, 1, 0);
                t.BaseColor_R = Color.red;
                t.BarAni = Make.Animator(bar, "耐心条_默认");
            });
            return action;
        }

        static GameObject BaseGuest(GameObject coin, GameObject medal)
        {
            var action = Guest("普通顾客", coin, medal, out var art);
            Make.Add<IceGuestAction_Spine_Base>(action.gameObject, s =>
            {
                s.Action = action;
                s.ArtRect = art.transform;
                s.CurrectSpine = Make.Spine(art, new[] { "移动", "待机", "失望移动" });
            });
            return Make.Prefab(action.gameObject);
        }

        static GameObject FishGuest(GameObject coin, GameObject medal)
        {
            var action = Guest("凤尾鱼", coin, medal, out var art);
            Make.Add<IceGuestAction_Spine_Fish>(action.gameObject, s =>
            {
                s.Action = action;
                s.ArtRect = art.transform;
                // The anchovy's own skeleton starts with no animations; its two looks come as
                // separate skeleton data, both with the skin 客人/西部.
                s.CurrectSpine = Make.Spine(art, new string[0]);
                s.FishSpine = new List<SkeletonDataAsset>
                {
                    SpineData(new[] { "凤尾鱼_走动", "通用_走动", "通用_待机" }, "客人/西部"),
                    SpineData(new[] { "通用_走动", "凤尾鱼2_待机", "通用_待机" }, "客人/西部"),
                };
            });
            return Make.Prefab(action.gameObject);
        }

        static GameObject PatrickGuest(GameObject coin, GameObject medal)
        {
            var action = Guest("派大星", coin, medal, out var art);
            // Only Patrick chooses how to pay; his four pay options each get a 付款_ sprite at 60 by
            // 60.
            action.ChoosePay = true;
            Make.Add<IceGuestAction_Spine_PatrickStar>(action.gameObject, s =>
            {
                s.Action = action;
                s.ArtRect = art.transform;
                s.CurrectSpine = Make.Spine(art, new[] { "通用_走动", "通用_待机", "通用_找东西" });
            });
            var pop = Make.Image("付款气泡", action.gameObject);
            Make.Add<IceGuestAction_Pop_PatrickStar>(action.gameObject, p =>
            {
                p.Action = action;
                p.Icon = pop;
                p.Rect = pop.GetComponent<RectTransform>();
                p.CurrectPhace = 1;
                p.PaySelection_LocalSave = -1;
                p.PaySelectionIcon = new List<GivePayInfo>();
                foreach (var pay in new[] { "金币", "勋章", "金币和勋章", "空钱包" })
                    p.PaySelectionIcon.Add(new GivePayInfo { Name = pay, SpriteInfo = Make.Sprite("付款_" + pay), Size = new Vector2(60, 60) });
            });
            return Make.Prefab(action.gameObject);
        }

        static GameObject PuffGuest(GameObject coin, GameObject medal)
        {
            var action = Guest("泡芙老师", coin, medal, out var art);
            // CleanSkill is set only on Mrs Puff. Her skin list is keyed by GuestType 4, her type
            // in the guest list.
            action.CleanSkill = true;
            Make.Add<IceGuestAction_Spine_MisPuff>(action.gameObject, s =>
            {
                s.Action = action;
                s.ArtRect = art.transform;
                s.CurrectSpine = Make.Spine(art, new[] { "移动", "待机", "待机过半", "膨胀", "吹飞" }, "泡芙西部", "泡芙西部膨胀");
                s.GuestSpineInfoList = new List<GuestSpineInfo> { new GuestSpineInfo { GuestType = 4, GuestSpineID = new List<string> { "泡芙西部" } } };
            });
            Make.Add<IceGuestAction_MrsPuff>(action.gameObject, m => { m.CurrectAction = action; m.DelayTime = 1; m.AfterTime = 1; });
            return Make.Prefab(action.gameObject);
        }

        static GameObject SandyGuest(GameObject coin, GameObject medal)
        {
            var action = Guest("珊迪", coin, medal, out var art);
            // Sandy's hand-over time, 1.5, is the same number given with her 送东西 animation.
            action.HandOver = true;
            action.HandOverTime = 1.5f;
            Make.Add<IceGuestAction_Spine_Sandy>(action.gameObject, s =>
            {
                s.Action = action;
                s.ArtRect = art.transform;
                s.CurrectSpine = Make.Spine(art, new[] { "移动", "待机", "送东西:1.5" });
            });
            return Make.Prefab(action.gameObject);
        }

        /// <summary>Skeleton data of a second look for a skeleton that swaps looks (the anchovy's two).</summary>
        static SkeletonDataAsset SpineData(string[] animations, params string[] skins)
        {
            // Builds the skeleton data by hand, adding each named animation and skin to fresh
            // data.
            var data = new SkeletonDataAsset();
            foreach (var a in animations) data.Data.Animations.Add(new Spine.Animation(a, 1));
            foreach (var k in skins) data.Data.Skins.Add(new Spine.Skin(k));
            return data;
        }

        /// <summary>One icon of an order bubble: scoop, package, topping or pancake.</summary>
        static GameObject OrderIconPrefab()
        {
            var icon = Make.Go("订单图标");
            Make.Add<IceGuestAction_UI_OrderIcon>(icon, i =>
            {
                i.IceImage = Make.Image("冰淇淋球", icon);
                i.FavorColor = FavorColors;
                i.ConeImage = Make.Image("甜筒", icon);
                i.BoxImage = Make.Image("冰淇淋盒", icon);
                i.Image_Star = Make.Image("星星", icon).gameObject;
                i.Image_Waffle = Make.Image("华夫饼", icon).gameObject;
                i.Image_Cherry = Make.Image("樱桃", icon).gameObject;
                i.Image_Banana = Make.Image("香蕉", icon).gameObject;
                i.Image_Pancake = Make.Image("松饼", icon).gameObject;
                // Of all the order icon's images, only the double pancake is made with false.
                i.Image_DoublePancake = Make.Image("双份松饼", icon, false).gameObject;
            });
            return Make.Prefab(icon);
        }

        /// <summary>A coin or a medal dropped by a guest, collected by pointing at it.</summary>
        static GameObject CoinPrefab(string name, bool medal)
        {
            // Coin and medal share this build: a medal sets SpecialCoin and picks its own clip.
            // Three sprites are listed for prices 5, 10 and 20, named 金币5, 金币10 and 金币20, each 60
            // by 60.
            var go = Make.Go(name);
            var art = Make.Image("图案", go);
            Make.Add<IceGuestAction_UI_Coin>(go, c =>
            {
                c.Art = art.gameObject;
                c.CoinImage = art;
                c.SpecialCoin = medal;
                c.SPCoinType = 0;
                c.CoinVoice = Make.Clip(medal ? "勋章" : "金币");
                c.CoinSprites = new List<CoinInfo>();
                foreach (int price in new[] { 5, 10, 20 })
                    c.CoinSprites.Add(new CoinInfo { Price = price, SpriteInfo = Make.Sprite("金币" + price), Size = new Vector2(60, 60) });
            });
            return Make.Prefab(go);
        }

        /// <summary>"Prefab/移动动画元件": the icon that flies a collected coin to the HUD.</summary>
        /// <summary>The day's result: takings, then the button back to the map.</summary>
        static GameObject ResultPrefab()
        {
            var panel = Make.Go("冰淇淋结算界面");
            // The back object changes to MapScene, and the panel's quest-select button calls it.
            var back = Make.Add<GC_ChangeScene>(Make.Go("返回地图", panel), c => c.SceneID = "MapScene");
            Make.Add<QuestData_GameFinishPanel_Ice>(panel, p =>
            {
                p.GameFinishPanel = panel;
                p.UIAnimator = Make.Animator(panel, "默认阶段", "第一阶段:2", "第三阶段:1.5");
                p.NowInfo_Show = Make.Text("说明", panel);
                p.GetCoin_Show = Make.Text("数值", panel);
                p.QuestSelectButton = Make.Button("选关按钮", panel, back.Cmd_ChangeScene, false).gameObject;
                p.NextQuestButton = Make.Button("下一关按钮", panel, null, false).gameObject;
                p.NextQuestMask = Make.Image("下一关遮罩", panel, false).gameObject;
                p.ChangeSceneUnit = Make.Add<GC_ChangeScene>(Make.Go("场景切换", panel));
            });
            // The next-quest button was made with no action. It gets Cmd_ButtonDown_NextQuest only
            // here, after the panel component exists and is read back with GetComponent.
            var result = panel.GetComponent<QuestData_GameFinishPanel_Ice>();
            result.NextQuestButton.GetComponent<Button>().onClick.AddListener(result.Cmd_ButtonDown_NextQuest);
            return Make.Prefab(panel);
        }
    }
}
