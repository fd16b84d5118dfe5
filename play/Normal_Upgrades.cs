/*
 * Attaches the upgrade helper components to a built level's kitchen and customer area, and adds
 * the two stations that the sea-god helpers need. Existing stations are looked up by child name on
 * the kitchen, so each must already be a direct child with the component asked for. Station builds
 * each new station's raw stock, fridge button and cooking button under the kitchen, so the later
 * name lookups for 海神烤肉台 and 深海炸锅 find them. The snail, the vacuum and their points live in the
 * customer area; the peak-time helpers share one object under the UI root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The upgrade helpers of a normal level, each on the station it works: auto restock on the drink
    /// button, auto cup on the cup button, the replenisher on the grill's fridge, the speed-up on the
    /// grill; a sea-god grill and a deep fryer, each with its own fridge, for the sea-god helpers
    /// (every speed-up writes its station's whole speed, so two cannot share one); the snail walking
    /// past the line heads, the coin vacuum and the three peak-time helpers. Their levels come from
    /// the kept data object's upgrades; at level 0 each stays off.
    /// </summary>
    static class Normal_Upgrades
    {
        public static void Build(GameObject ui, GameObject kitchen, GameObject area, PlayerDataManager players)
        {
            // Transform.Find with a plain name searches only direct children. A missing name
            // returns null, and the GetComponent call on it then throws.
            T At<T>(string name) => kitchen.transform.Find(name).GetComponent<T>();
            // The sea-god grill sends its patties to this burger table; the deep fryer gets its
            // own tray instead.
            var table = At<EventUnit_Inventory>("汉堡_操作台1");

            // 自动补货：饮料机空了就自动出货；自动按压：每秒自动装杯
            var drink = At<EventUnit_Transport_Out>("饮料按钮");
            Make.Add<LvUp_AutoAction>(drink.gameObject, a =>
            {
                a.CurrectLvUpInfoID = "自动补货";
                a.CurrectButtonList = new List<EventUnit_Transport_Out> { drink };
                // An empty list gives this helper no prerequisite actions.
                a.PremiseAction = new List<LvUp_AutoAction>();
            });
            var cup = At<EventUnit_SerializationAction>("装杯按钮");
            Make.Add<LvUp_AutoActive>(cup.gameObject, a => { a.CurrectLvUpInfoID = "自动按压"; a.ClickEvent = cup; a.CurrectUnit = cup.gameObject; a.ClickDelay = 1; });

            // 烤肉台：自动补充生肉饼，按住加速
            var fridge = At<EventUnit_Transport_Out>("肉饼冰箱");
            Make.Add<LvUp_AutoAdd>(fridge.gameObject, a =>
            {
                a.CurrectLvUpInfoID = "自动补充";
                a.HoldTime = 1;
                // Names the grill's raw stock and the table by ID; the matching inventory lists
                // start empty.
                a.CompareInventory_In_ID = new List<string> { "烤肉台_原料" };
                a.CompareItemID_In = "生肉饼";
                a.CompareInventory_In = new List<EventUnit_Inventory>();
                a.CompareInventory_Out_ID = new List<string> { "汉堡_操作台1" };
                a.CompareItemID_Out = "肉饼";
                a.CompareInventory_Out = new List<EventUnit_Inventory>();
                a.CurrectOut = fridge;
            });
            // The helper reads EventUnit_AutoChange from the existing grill object. Both upgrade
            // IDs are the same string, and LvUpDelay_2 is 1.
            Make.Add<Lvup_AutoChangeSpeedUp>(kitchen.transform.Find("烤肉台").gameObject, s =>
            {
                s.CurrectLvUpInfoID = "烤肉加速";
                s.CurrectLvUpInfoID_2 = "烤肉加速";
                s.LvUpDelay_2 = 1;
                s.CurrectAutoChange = s.GetComponent<EventUnit_AutoChange>();
                s.PressEvent = new PremiseEventInfo { PremiseEventID = "按压肉饼" };
                s.BBQCoverEvent = new PremiseEventInfo();
            });
            // 锅铲 must be a direct child of the UI root and carry UI_MouseSpatula; it is given a
            // normal sprite and a pressed sprite.
            var spatula = ui.transform.Find("锅铲").GetComponent<UI_MouseSpatula>();
            spatula.NormalSprite = Make.Sprite("锅铲");
            spatula.HoldSprite = Make.Sprite("锅铲_按压");

            // 海神烤肉台：海神补充与海神加速
            var seaFridge = Station("海神烤肉台", "海神肉饼冰箱", "生肉饼", "肉饼", table, kitchen);
            Make.Add<LvUp_AutoAdd_SeaGod>(seaFridge.gameObject, a =>
            {
                a.CurrectLvUpInfoID = "海神补充";
                a.HoldSpeed_PlusPerLv = 1;
                a.HoldTime = 2;
                // This must match the stock ID that Station made: the station name plus _原料.
                a.CompareInventory_In_ID = new List<string> { "海神烤肉台_原料" };
                a.CompareItemID_In = "生肉饼";
                a.CompareInventory_In = new List<EventUnit_Inventory>();
                a.CompareInventory_Out_ID = new List<string> { "汉堡_操作台1" };
                a.CompareItemID_Out = "肉饼";
                a.CompareInventory_Out = new List<EventUnit_Inventory>();
                a.CurrectOut = seaFridge;
            });
            // Finds the button that Station just made. The EventUnit_AutoChange added there is
            // what GetComponent returns below, so this call must come after Station.
            Make.Add<Lvup_AutoChangeSpeedUp_SeaGod>(kitchen.transform.Find("海神烤肉台").gameObject, s =>
            {
                s.CurrectLvUpInfoID = "海神加速";
                s.CurrectAutoChange = s.GetComponent<EventUnit_AutoChange>();
                s.SkillRate_Base = 0.5f;
                s.SkillRatePerLv = 0.25f;
                s.PressEvent = new PremiseEventInfo { PremiseEventID = "按压海神肉饼" };
                s.BBQCoverEvent = new PremiseEventInfo();
            });

            // 深海炸锅：炸锅加速，第二级起炸得更快
            var tray = Inventory("炸锅_成品", kitchen, "炸鱿鱼");
            // The returned fridge is not kept, so the fryer gets no replenish helper.
            Station("深海炸锅", "鱿鱼冰箱", "鱿鱼", "炸鱿鱼", tray, kitchen);
            Make.Add<Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid>(kitchen.transform.Find("深海炸锅").gameObject, s =>
            {
                s.CurrectLvUpInfoID = "炸锅加速";
                s.CurrectLvUpInfoID2 = "炸锅加速";
                s.LvUpDelay2 = 1;
                s.CurrectAutoChange = s.GetComponent<EventUnit_AutoChange>();
                s.SkillRate_Base = 0.5f;
                s.SkillRatePerLv = 0.25f;
                s.Skill2RatePerLv = 0.2f;
                s.PressEvent = new PremiseEventInfo { PremiseEventID = "按压炸锅" };
            });

            // 小蜗：在队头前来回走，碰到等待的队头客人让他冷静
            foreach (var info in players.GuestInfoList) Make.Add<CircleCollider2D>(info.Guest_Prefab, c => c.radius = 50);
            var snail = Make.Go("小蜗", area);
            snail.GetComponent<RectTransform>().anchoredPosition = new Vector2(-600, -60);
            Make.Add<CircleCollider2D>(snail, c => c.radius = 50);
            var spine = Make.Spine(snail, new[] { "移动", "移动2", "小蜗技能2" });
            spine.startingAnimation = "移动";
            Make.Add<LvUp_Snail>(snail, s =>
            {
                s.CurrectLvUpInfoID = "小蜗";
                s.Snail_Unit = snail;
                s.Snail_Rect = snail.GetComponent<RectTransform>();
                // The points sit in the area rather than under the snail, so they stay fixed while
                // it moves. The first equals its start, (-600, -60); the second is 1200 to the
                // right.
                s.MovePoints = new List<RectTransform> { Make.Place("小蜗点位0", area, -600, -60), Make.Place("小蜗点位1", area, 600, -60) };
                s.CurrectSpine = spine;
                s.SnailMeowSE = Make.Clip("小蜗_喵");
                s.BasicMoveSpeed = 200;
                s.MoveSpeedGrow_Lv = 50;
                s.CalmRate = 0.05f;
            });

            // 吸尘器：冷却后打开自动拾取金币一段时间
            var vacuum = Make.Place("吸尘器", area, 600, -250).gameObject;
            // The cooldown bar nests inside the art object, which in turn sits under the vacuum's
            // empty point at (600, -250).
            var art = Make.Go("吸尘器造型", vacuum);
            var bar = Make.Go("冷却", art);
            Make.Add<LvUp_VacuumCleaner>(vacuum, v =>
            {
                v.CurrectLvUpInfoID = "吸尘器";
                v.ActionKeepTime_PerLv = 3;
                v.CD_Time = 6;
                v.EventInfo = new PremiseEventInfo { PremiseEventID = "自动拾取金币" };
                v.ArtUnit = art;
                v.CDBar_Unit = bar;
                v.CDBar = Make.Image("冷却条", bar);
                v.CD_Colors = new List<Color> { new Color(0.3f, 0.8f, 0.3f), new Color(0.5f, 0.5f, 0.5f) };
                v.AnimatorUnit = Make.Animator(art, "默认动画", "呼吸动画");
            });

            // 高峰期：次数、小费成堆、排队有序
            var peak = Make.Go("高峰期升级", ui);
            Make.Add<LvUp_TopTimeCountUp>(peak, t => t.CurrectLvUpInfoID = "高峰时段");
            Make.Add<LvUp_TopTimeChip>(peak, t => t.CurrectLvUpInfoID = "高峰小费");
            Make.Add<LvUp_TopTimeLine>(peak, t => t.CurrectLvUpInfoID = "排队有序");
        }

        /// <summary>A cooking station with its raw stock and fridge button; returns the fridge.</summary>
        static EventUnit_Transport_Out Station(string name, string fridgeName, string raw, string product, EventUnit_Inventory target, GameObject kitchen)
        {
            // The stock's ID is the station name plus _原料, and it holds at most 2 of the raw item.
            var stock = Inventory(name + "_原料", kitchen, raw);
            // Both buttons start with null handlers; each listener is added after its component
            // exists.
            var fridge = Make.Button(fridgeName, kitchen, null);
            var f = Make.Add<EventUnit_Transport_Out>(fridge.gameObject, o =>
            {
                o.ItemID = raw;
                o.TargetInventoryList = new List<EventUnit_Inventory> { stock };
                o.ButtonArt = fridge.GetComponent<Image>();
                o.CurrectSoundEffect = Make.Clip("拿取" + raw);
            });
            fridge.onClick.AddListener(f.Cmd_ButtonDown_Active);
            var station = Make.Button(name, kitchen, null);
            var change = Make.Add<EventUnit_AutoChange>(station.gameObject, a =>
            {
                a.SourceInventory = stock;
                a.SourceItemID = raw;
                a.ProductItemID = product;
                a.TargetInventoryList = new List<EventUnit_Inventory> { target };
                a.Info_Show = Make.Text("状态", station.gameObject);
                // Two cooking slots, 位置0 and 位置1, each with its own image.
                for (int i = 0; i < 2; i++)
                    a.AutoChangeList.Add(new AutoChangeLogic { Art = Make.Image("位置" + i, station.gameObject) });
            });
            station.onClick.AddListener(change.Cmd_ButtonDown_Active);
            return f;
        }

        /// <summary>
        /// The ID is also the object's name, so the name lookups and the ID strings agree. Each
        /// inventory holds one item kind, with a maximum count of 2.
        /// </summary>
        static EventUnit_Inventory Inventory(string id, GameObject parent, string item) =>
            Make.Add<EventUnit_Inventory>(Make.Go(id, parent), i =>
            {
                i.InventoryID = id;
                i.ItemList = new List<Data_Trans> { new Data_Trans { ID = item, MaxCount = 2 } };
                i.Info_Show = Make.Text("内容", i.gameObject);
            });
    }
}
