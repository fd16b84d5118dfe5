using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The workshop run ("WS_" scene): the normal level with each component that has a workshop twin
    /// (the special guests' skills, the upgrade helpers, the result) swapped for that twin, keeping
    /// its Inspector values, and the WorkShop_Manager with the random upgrade panel. The run's level
    /// data brings the special guests that have a twin; its upgrade picks are the helpers that
    /// re-read their level (LvUpUnit). The map's workshop panel starts it (Entry) as a plain run, a
    /// tip-target run (its level data has a TipValue) or an Infinity run (its own scene, whose name
    /// ends as the Infinity run's does), each ending on its mode's workshop result.
    /// </summary>
    public static class WorkShopScene
    {
        public const string Name = "WS_MainScene_Normal", InfinityName = "WS_MainScene_Infinity";

        static readonly Dictionary<Type, Type> Twins = new Dictionary<Type, Type>
        {
            [typeof(GuestAction_Avenger)] = typeof(GuestAction_Avenger_WS),
            [typeof(GuestAction_Doctor)] = typeof(GuestAction_Doctor_WS),
            [typeof(GuestAction_Doctor_SeaGod)] = typeof(GuestAction_Doctor_SeaGod_WS),
            [typeof(GuestAction_ManRay)] = typeof(GuestAction_ManRay_WS),
            [typeof(GuestAction_BarnacleBoy)] = typeof(GuestAction_BarnacleBoy_WS),
            [typeof(GuestAction_Adventurer)] = typeof(GuestAction_Adventurer_WS),
            [typeof(GuestAction_Cooker)] = typeof(GuestAction_Cooker_WS),
            [typeof(GuestAction_Choco)] = typeof(GuestAction_Choco_WS),
            [typeof(LvUp_AutoAction)] = typeof(LvUp_AutoAction_WS),
            [typeof(LvUp_AutoActive)] = typeof(LvUp_AutoActive_WS),
            [typeof(LvUp_AutoAdd)] = typeof(LvUp_AutoAdd_WS),
            [typeof(LvUp_AutoAdd_SeaGod)] = typeof(LvUp_AutoAdd_SeaGod_WS),
            [typeof(Lvup_AutoChangeSpeedUp)] = typeof(Lvup_AutoChangeSpeedUp_WS),
            [typeof(Lvup_AutoChangeSpeedUp_SeaGod)] = typeof(Lvup_AutoChangeSpeedUp_SeaGod_WS),
            [typeof(Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid)] = typeof(Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid_WS),
            [typeof(QuestData_GameFinishInfo)] = typeof(QuestData_GameFinishInfo_WS),
            [typeof(QuestData_GameFinishInfo_Tip)] = typeof(QuestData_GameFinishInfo_Tip_WS),
            [typeof(QuestData_GameFinishInfo_Rogue)] = typeof(QuestData_GameFinishInfo_Rogue_WS),
        };

        /// <summary>The run's level: the special guests that have a workshop twin, every one unlocked.</summary>
        public static QuestData RunData()
        {
            var run = new QuestData { MapMode = -1, TrueQuestNum = 100, QuestNum = 1, StarScore_1 = 30, StarScore_2 = 60, StarScore_3 = 90 };
            run.GuestTypeList.AddRange(new[] { SpecialGuests.Avenger, SpecialGuests.Doctor, SpecialGuests.Doctor_SeaGod, SpecialGuests.ManRay,
                SpecialGuests.BarnacleBoy, SpecialGuests.Adventurer, SpecialGuests.Cooker, SpecialGuests.Choco });
            return run;
        }

        /// <summary>On the map: the workshop panel's start buttons enter a plain, a tip-target or an Infinity run.</summary>
        public static void Entry(WorkShop_Manager workshop, GameObject panel)
        {
            var tip = RunData();
            tip.TipValue = 15;
            var infinity = RunData();
            infinity.HPLimit = true;
            workshop.WorkShopSceneIDList.AddRange(new[] { Name, Name, InfinityName });
            workshop.WorkShopQuestDataList.AddRange(new[] { RunData(), tip, infinity });
            Make.Button("开始工坊", panel, () => workshop.Cmd_EnterWorkShop(0));
            Make.Button("小费工坊", panel, () => workshop.Cmd_EnterWorkShop(1));
            Make.Button("无尽工坊", panel, () => workshop.Cmd_EnterWorkShop(2));
        }

        public static void Build()
        {
            GameData.Ensure();
            var data = QuestData_Calculator.Instance ?? Host.Find("游戏数据").GetComponent<QuestData_Calculator>();
            if (data.SelectQuestData == null)
            {
                data.SelectQuestData = RunData();
                data.SelectScoreInfo = new ScoreInfo { QuestNum = data.SelectQuestData.TrueQuestNum };
            }
            MainScene_Normal.Build();

            var ui = Host.Find("关卡UI");
            var managers = Host.Find("关卡管理");
            var players = managers.GetComponent<PlayerDataManager>();
            foreach (var go in ui.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).Concat(players.GuestInfoList.Select(g => g.Guest_Prefab)).ToList())
                foreach (var c in go.GetComponents<Component>())
                    if (Twins.TryGetValue(c.GetType(), out var twin)) Swap(c, twin);
            foreach (var avenger in players.GuestInfoList.Select(g => g.Guest_Prefab.GetComponent<GuestAction_Avenger_WS>()).Where(a => a != null))
                avenger.HitChance_Set = 2;
            Host.Find("饮料按钮").GetComponent<LvUp_AutoAction_WS>().PremiseAction = new List<LvUp_AutoAction_WS>();

            // 随机升级面板：选项显示升级项，点击即选
            var panel = Make.Go("升级面板", ui);
            var option = Make.Go("升级选项");
            option.AddComponent<Image>();
            option.AddComponent<Button>();
            Make.Text("说明", option);
            var select = Make.Add<WorkShop_LvUpPanel_RandomSelect>(panel, s =>
            {
                s.Selection_Prefab = Make.Prefab(option);
                s.Selection_Grid = Make.Go("选项网格", panel);
            });
            Make.Add<WorkShop_Manager>(managers, w =>
            {
                w.LvUpPanel = select;
                select.Manager = w;
                w.LvUpIDNumList = new[] { "自动补货", "自动按压", "自动补充", "炸锅加速" }.Select(id => data.Cmd_ReturnCurrectLvUpInfo(id).IDNum).ToList();
                w.LvUpUnitList = ui.GetComponentsInChildren<LvUpUnit>(true).ToList();
            });
        }

        /// <summary>Replaces a component by its workshop twin, carrying over the public fields of the same name and type.</summary>
        static void Swap(Component from, Type twin)
        {
            var to = from.gameObject.AddComponent(twin);
            foreach (var f in twin.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var source = from.GetType().GetField(f.Name, BindingFlags.Public | BindingFlags.Instance);
                if (source != null && f.FieldType.IsAssignableFrom(source.FieldType)) f.SetValue(to, source.GetValue(from));
            }
            UnityEngine.Object.DestroyImmediate(from);
        }
    }
}
