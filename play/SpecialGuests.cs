/*
 * Builds the scene parts that special guests' skills act on, then one prefab per special guest
 * type, and appends those prefabs to the player data's guest list. Add makes Sandy's parts, the
 * item bar, the sea god quest, the salad chain and the refill transports, and finally enumerates
 * Prefabs. Prefabs is lazy, so each guest is built through Guest only when Add reaches it. Guest
 * makes the shared body and skill mark, then hands a Body to the type's own builder.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The special guests of a normal level, as the level scene holds them: one prefab per guest type
    /// (GuestAction with its skill component and its Spine companion), added to PlayerDataManager's
    /// guest list, and what their skills reach in the scene: Sandy on the guest area with her item bar
    /// (SandyItemManager), the sea god's quest panel and refill parts ("海神补充组件"), the salad
    /// station, the basket's place on the burger table, and the PatrickStar diamond counter.
    /// </summary>
    public static class SpecialGuests
    {
        /// <summary>
        /// Guest types, as GameData's AllGuestInfo and the levels' GuestTypeList name them; 13, 14 and
        /// 20-22 are the pests and thieves (Normal_Pests), 17 and 18 the types that never carry candy.
        /// </summary>
        public const int Avenger = 1, Doctor = 2, Doctor_SeaGod = 3, ManRay = 4, SeaGod = 5, BarnacleBoy = 6, MermaidMan = 7,
            Adventurer = 8, Cooker = 9, Choco = 10, PatrickStar = 11, MisPuff = 12, Pumpkin = 15, HealthInspector = 16;

        /// <summary>
        /// Expects the caller's scene objects: level-wide components go on managers, panels on hud,
        /// and the salad chain and refill object on kitchen. Table gets the bread, cheese and
        /// lettuce refills and holds the basket drop point; grillStock gets the raw patty.
        /// </summary>
        internal static void Add(GameObject managers, GameObject hud, GameObject area, GameObject kitchen, PlayerDataManager players, EventUnit_Inventory table, EventUnit_Inventory grillStock)
        {
            Make.Add<GuestAction_Sandy>(area);
            Make.Add<ExtraAction_PatrickStar>(managers);

            // 珊迪的道具栏
            var bar = Make.Go("道具栏", hud);
            // The manager lives on managers but shows its text in the bar, so the two buttons
            // below call the manager's commands.
            var items = Make.Add<SandyItemManager>(managers, m => { m.Info_Show = Make.Text("道具", bar); m.GetSoundEffect = Make.Clip("得到道具"); });
            Make.Button("使用神奇海螺", bar, items.Cmd_ButtonDown_UseConch);
            Make.Button("使用冰淇淋", bar, items.Cmd_ButtonDown_UseIceCream);

            // 海神任务
            Make.Add<SeaGod_OrderQuest>(managers, q => { q.QuestUnit = Make.Go("海神任务", hud); q.Quest_Show = Make.Text("任务", q.QuestUnit); });

            // 沙拉台
            var saladTable = MainScene_Normal.Inventory("沙拉台", kitchen, MainScene_Normal.Item("沙拉", 0, 1));
            MainScene_Normal.Transport("沙拉按钮", kitchen, "沙拉", null, saladTable);
            var saladShelf = MainScene_Normal.Shelves("沙拉货架", kitchen, 2);
            var plate = Make.Button("装盘按钮", kitchen, null);
            // This action takes saladTable as its source and saladShelf as its target, tying the
            // table, the transport button above and the shelf into one chain.
            var plateAction = Make.Add<EventUnit_SerializationAction>(plate.gameObject, s =>
            {
                s.SourceInventory = saladTable;
                s.NeedItemID = new List<string> { "沙拉" };
                s.OrderType = "沙拉";
                s.ProductInventoryID = "沙拉_货架";
                s.Product_Prefab = MainScene_Normal.DishPrefab("沙拉");
                s.TargetShelves = saladShelf;
            });
            // Make.Button got null as its handler, so the plating action is attached here once it
            // exists.
            plate.onClick.AddListener(plateAction.Cmd_ButtonDown_Active);

            // 射线恶魔的洗衣篮落点；海神补给的出货组件
            Make.Go("洗衣篮存储位点_" + table.InventoryID, table.gameObject);
            var refill = Make.Go("海神补充组件", kitchen);
            // Adds four EventUnit_Transport_Out to the same refill object, one per tuple: three go
            // to table and the patty to grillStock, each with ActiveCount 1 and its own clip.
            // Adding a tuple adds a component.
            foreach (var (item, target) in new[] { ("面包", table), ("芝士", table), ("生菜", table), ("生肉饼", grillStock) })
                Make.Add<EventUnit_Transport_Out>(refill, o =>
                {
                    o.ItemID = item;
                    o.ActiveCount = 1;
                    o.TargetInventoryList = new List<EventUnit_Inventory> { target };
                    o.CurrectSoundEffect = Make.Clip("海神补给");
                });

            // Enumerating Prefabs here is what builds the guest prefabs. They are appended after
            // whatever GuestInfoList already holds, in yield order.
            foreach (var info in Prefabs()) players.GuestInfoList.Add(info);
        }

        /// <summary>
        /// Yields fourteen GuestInfo, one per constant of this class, in the order the constants
        /// are declared; each prefab is made only when the enumeration reaches it.
        /// </summary>
        static IEnumerable<GuestInfo> Prefabs()
        {
            yield return Guest(Avenger, "复仇者", AvengerPrefab, "待机", "待机2", "移动", "移动生气", "变身", "愤怒阶段", "拳击");
            // The doctor and the sea-god doctor are built alike apart from their skill class: both
            // refuse ice cream, and one assignment chain sets both ActiveRate fields to 0.3.
            yield return Guest(Doctor, "医生", g =>
            {
                g.Action.RefuseIceCream = true;
                var spine = g.Companion<GuestAction_Spine_Doctor>();
                Make.Add<GuestAction_Doctor>(g.Root, d => { d.Action = g.Action; d.CurrectSpine = spine; d.ActiveRate_Type00 = d.ActiveRate_Type01 = 0.3f; });
            }, "待机", "移动", "不健康", "不健康2", "吃冰");
            yield return Guest(Doctor_SeaGod, "海神医生", g =>
            {
                g.Action.RefuseIceCream = true;
                var spine = g.Companion<GuestAction_Spine_Doctor>();
                Make.Add<GuestAction_Doctor_SeaGod>(g.Root, d => { d.Action = g.Action; d.CurrectSpine = spine; d.ActiveRate_Type00 = d.ActiveRate_Type01 = 0.3f; });
            }, "待机", "移动", "不健康", "不健康2", "吃冰");
            yield return Guest(ManRay, "射线恶魔", ManRayPrefab, "待机", "移动", "投掷", "镭射", "吃冰");
            yield return Guest(SeaGod, "海神", g =>
            {
                var spine = g.Companion<GuestAction_Spine_SeaGod>();
                Make.Add<GuestAction_SeaGod>(g.Root, s => { s.Action = g.Action; s.CurrectSpine = spine; });
                Make.Add<GuestAction_SeaGod_Mark>(g.Root, m => { m.Action = g.Action; m.Rate = 0.3f; m.Icon = Make.Image("海神标志", g.Root); });
            }, "待机", "移动", "召唤订单准备", "召唤订单", "补给准备", "补给", "吃冰");
            // BarnacleBoy is kept in a local so PartnerType can name MermaidMan before it is
            // yielded; MermaidMan's GuestRate is lowered the same way below.
            var barnacle = Guest(BarnacleBoy, "企鹅男孩", g =>
            {
                // CompletePhase is set per type: 9 here, 21 for the adventurer, 20 for the cook,
                // 12 for the pumpkin and 14 for the inspector. The other guests keep what
                // GuestBody gives them.
                g.Action.CompletePhase = 9;
                g.Companion<GuestAction_Spine_BarnacleBoy>();
                Make.Add<GuestAction_BarnacleBoy>(g.Root, b => { b.CurrectGuestAction = g.Action; b.KeepTimeRate_Type00 = b.KeepTimeRate_Type01 = 0.8f; b.EatingTime_Type00 = b.EatingTime_Type01 = 2; });
            }, "待机", "移动", "好吃极了！！", "吃冰");
            barnacle.PartnerType = MermaidMan;
            yield return barnacle;
            var mermaid = Guest(MermaidMan, "美人鱼战士", g => Make.Add<GuestAction_MermaidMan>(g.Root, m => m.CurrectGuestAction = g.Action));
            // Overrides the 1 that Guest sets, so MermaidMan's prefab is in the list but with a
            // zero rate; he also has no animation names and no Spine companion.
            mermaid.GuestRate = 0;
            yield return mermaid;
            yield return Guest(Adventurer, "冒险家", g =>
            {
                g.Action.CompletePhase = 21;
                var spine = g.Companion<GuestAction_Spine_Adventurer>();
                Make.Add<GuestAction_Adventurer>(g.Root, a => { a.CurrectAction = g.Action; a.CurrectSpine = spine; });
            }, "待机", "移动", "失望移动", "神奇海螺开始中", "使用神奇海螺", "神奇海螺交付", "吃冰");
            yield return Guest(Cooker, "厨师", g =>
            {
                g.Action.CompletePhase = 20;
                g.Action.RefuseIceCream = true;
                var spine = g.Companion<GuestAction_Spine_Cooker>();
                Make.Add<GuestAction_Cooker>(g.Root, c => { c.Action = g.Action; c.CurrectSpine = spine; c.ExtraCount = 1; });
            }, "待机", "移动", "开心移动", "失望移动", "技能1", "瞧不起冰淇淋");
            yield return Guest(Choco, "巧克力", g =>
            {
                g.Action.CustomCoinDrop = true;
                // i runs from 1 to 4, adding coins 巧克力币1 to 巧克力币4 after any entries the list
                // already holds.
                for (int i = 1; i <= 4; i++) g.Action.SpecialCoin_Prefab.Add(SpecialCoin("巧克力币" + i));
                g.Companion<GuestAction_Spine_Choco>();
                Make.Add<GuestAction_Choco>(g.Root, c => { c.CurrectAction = g.Action; c.ChocoAudio = Make.Clip("巧克力"); });
            }, "待机", "行走", "吃冰");
            // The only call that passes voices as false; every other guest uses the shorter
            // overload, which passes true.
            yield return Guest(PatrickStar, "派大星", PatrickStarPrefab, false, "通用_待机", "通用_走动", "通用_吃冰", "通用_找东西");
            yield return Guest(MisPuff, "泡芙阿姨", g =>
            {
                g.Action.ImpatientPhase = 5;
                g.Spine.skeletonDataAsset.Data.Skins.Add(new Spine.Skin("泡芙普通"));
                g.Spine.skeletonDataAsset.Data.Skins.Add(new Spine.Skin("泡芙膨胀"));
                var spine = g.Companion<GuestAction_Spine_MisPuff>();
                spine.GuestSpineInfoList = new List<GuestSpineInfo> { new GuestSpineInfo { GuestType = MisPuff, GuestSpineID = new List<string> { "泡芙" } } };
            }, "待机", "待机过半", "移动", "膨胀", "吹飞", "吃冰");
            yield return Guest(Pumpkin, "南瓜头", g => { g.Action.CompletePhase = 12; g.Companion<GuestAction_Spine_Pumpkin>(); }, "待机", "移动", "要糖", "吃冰");
            yield return Guest(HealthInspector, "卫生检查员", g => { g.Action.CompletePhase = 14; g.Companion<GuestAction_Spine_HealthInspector>(); }, "待机", "移动", "满足！", "吃冰");
        }

        /// <summary>A guest prefab under construction: the body's root, its GuestAction and its Spine art.</summary>
        class Body
        {
            public GameObject Root;
            public GuestAction Action;
            public SkeletonGraphic Spine;

            /// <summary>The Spine companion on the art, wired as the Inspector would: Action, CurrectSpine, ArtRect.</summary>
            public T Companion<T>() where T : Component
            {
                var c = Root.GetComponent<T>() ?? Root.AddComponent<T>();
                // Each field is set by name through reflection, so a companion lacking one of
                // these public fields just skips it. ArtRect gets the art's Transform, and a field
                // of an incompatible type makes SetValue throw.
                foreach (var (field, value) in new (string, object)[] { ("Action", Action), ("CurrectSpine", Spine), ("ArtRect", Spine.transform) })
                    typeof(T).GetField(field)?.SetValue(c, value);
                return c;
            }
        }

        /// <summary>A special guest: the plain body, its Spine animations, the "技能" mark, then its own parts.</summary>
        static GuestInfo Guest(int type, string name, System.Action<Body> build, params string[] animations) => Guest(type, name, build, true, animations);

        static GuestInfo Guest(int type, string name, System.Action<Body> build, bool voices, params string[] animations)
        {
            var root = MainScene_Normal.GuestBody("顾客预制体_" + name, out var action, voices);
            // The body must have a child named 形象 carrying a SkeletonGraphic; otherwise Find
            // returns null and this line throws.
            var body = new Body { Root = root, Action = action, Spine = root.transform.Find("形象").GetComponent<SkeletonGraphic>() };
            foreach (var a in animations) body.Spine.skeletonDataAsset.Data.FindAnimation(a);
            // The mark icon starts inactive; the mark unit lists it under the ID 技能.
            var markIcon = Make.Image("技能标志", root, false).gameObject;
            action.Mark = Make.Add<GuestAction_MarkUnit>(Make.Go("标志", root), m => m.MarkIconList = new List<MarkIcon> { new MarkIcon { MarkID = "技能", MarkUnit = markIcon } });
            // The type's builder runs after the body, Spine art and mark exist, so it can read
            // g.Action and g.Spine and change defaults such as CompletePhase.
            build(body);
            // GuestRate 1 and Special true are defaults the caller may change on the returned
            // info. The prefab is taken from root only after build has run.
            return new GuestInfo { GuestType = type, Guest_Prefab = Make.Prefab(root), GuestRate = 1, Special = true };
        }

        static void AvengerPrefab(Body g)
        {
            var spine = g.Companion<GuestAction_Spine_Avenger>();
            var hit = Make.Prefab(Make.Go("拳击特效"));
            spine.HitEffect_Prefab = hit;
            // One entry covers QuestRange 0 to 1000 with HitChance 2. The same list object goes to
            // both type fields, so changing one changes the other.
            var chances = new List<HitChanceValue> { new HitChanceValue { QuestRange = new Vector2(0, 1000), HitChance = 2 } };
            Make.Add<GuestAction_Avenger>(g.Root, a =>
            {
                a.CurrectAction = g.Action;
                a.CurrectSpine = spine;
                a.HitEffect_Prefab = hit;
                a.AttackChance_Type00 = chances;
                a.AttackChance_Type01 = chances;
                a.BurgerOrderGrowValue_Type00 = a.BurgerOrderGrowValue_Type01 = 5;
            });
        }

        static void ManRayPrefab(Body g)
        {
            g.Spine.skeletonDataAsset.Data.Skins.Add(new Spine.Skin("射线1"));
            g.Spine.skeletonDataAsset.Data.Skins.Add(new Spine.Skin("射线2"));
            var spine = g.Companion<GuestAction_Spine_ManRay>();
            spine.WalkSize = Vector3.one;
            spine.HoldSize = Vector3.one;

            // The dust is its own prefab: a button whose click calls the dust component's clean
            // command, handed to the laser below as Dust_Prefab.
            var dust = Make.Go("灰尘");
            dust.AddComponent<Image>();
            var dustAction = Make.Add<GuestAction_ManRay_Dust>(dust);
            dust.AddComponent<Button>().onClick.AddListener(dustAction.Cmd_ButtonDown_Clean);

            var lazer = Make.Go("射线");
            Make.Add<GuestAction_ManRay_Lazer>(lazer, l =>
            {
                l.Dust_Prefab = Make.Prefab(dust);
                l.StartPoint = Make.Go("起点", lazer);
                l.TargetPoint = Make.Go("终点", lazer);
                l.RayUnit = Make.Go("光束", lazer).GetComponent<RectTransform>();
                l.LazerImage = l.RayUnit.gameObject.AddComponent<Image>();
                l.LazerImage.enabled = false;
            });

            var basket = Make.Go("洗衣篮");
            basket.AddComponent<Image>();
            var basketAction = Make.Add<GuestAction_ManRay_Basket>(basket, b => b.BasketAni = Make.Animator(basket, "出现", "扔走"));
            basket.AddComponent<Button>().onClick.AddListener(basketAction.Cmd_ButtonDown_BasketThrow);

            Make.Add<GuestAction_ManRay>(g.Root, m =>
            {
                m.CurrectAction = g.Action;
                m.ManRaySpine = spine;
                // ManRaySpine gets the typed companion, while CurrectSpine gets the raw
                // SkeletonGraphic.
                m.CurrectSpine = g.Spine;
                m.ActiveTime_Type00 = m.ActiveTime_Type01 = 4;
                m.Lazer_Prefab = Make.Prefab(lazer);
                // The shoot point stays a live child of the body, while the laser and basket
                // become prefabs.
                m.Lazer_ShootPoint = Make.Go("射线发射点", g.Root);
                m.Basket_Prefab = Make.Prefab(basket);
            });
        }

        /// <summary>PatrickStar: a loot skin and its skill, a pay choice shown while he waits, his own voices (GuestAction_PatrickStar instead of Guest_Audio).</summary>
        static void PatrickStarPrefab(Body g)
        {
            g.Spine.skeletonDataAsset.Data.Skins.Add(new Spine.Skin("客人/普通"));
            g.Spine.skeletonDataAsset.Data.Skins.Add(new Spine.Skin("客人/海盗"));
            // Four pay choices match the four icons added below: 钞票 plus the three names that also
            // become special coins here.
            g.Action.PaySelectionCount = 4;
            foreach (var name in new[] { "贝壳", "金币", "钻石" }) g.Action.SpecialCoin_Prefab.Add(SpecialCoin(name));
            g.Companion<GuestAction_Spine_PatrickStar>().GuestSpineInfoList = new List<GuestSpineInfo>();
            Make.Add<GuestAction_PatrickStar>(g.Root, p =>
            {
                p.CurrectGuestAction = g.Action;
                p.AudioList = new List<GuestAudio>
                {
                    new GuestAudio { CurrectPhase = 1, SpcialType = 1, CurrectAudio = new List<AudioClip> { Make.Clip("派大星_点单") } },
                    new GuestAudio { CurrectPhase = 2, SpcialType = 2, CurrectAudio = new List<AudioClip> { Make.Clip("派大星_满意") } },
                };
            });
            var icon = Make.Image("付款图标", g.Root);
            Make.Add<GuestAction_Pop_PatrickStar>(g.Root, p =>
            {
                p.Action = g.Action;
                p.Icon = icon;
                p.Rect = icon.GetComponent<RectTransform>();
                p.CurrectPhace = 1;
                p.PaySelection_LocalSave = -1;
                p.PaySelectionIcon = new List<GivePayInfo>();
                foreach (var name in new[] { "钞票", "贝壳", "金币", "钻石" })
                    p.PaySelectionIcon.Add(new GivePayInfo { Name = name, SpriteInfo = Make.Sprite("付款_" + name), Size = new Vector2(60, 60) });
            });
        }

        static GameObject SpecialCoin(string name)
        {
            // A special coin is the normal coin prefab with only its sprite replaced. That prefab
            // must carry a GuestAction_UI_Coin with CoinImage set.
            var coin = MainScene_Normal.CoinPrefab(name);
            coin.GetComponent<GuestAction_UI_Coin>().CoinImage.sprite = Make.Sprite(name);
            return coin;
        }
    }
}
