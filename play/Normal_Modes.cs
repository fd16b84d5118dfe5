using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The settlement a level carries by its mode, in place of the normal one: the Infinity run
    /// (scene "MainScene_Infinity", or the workshop's "WS_MainScene_Infinity"), a tip-target level (QuestData.TipValue) or a like-mode level
    /// (QuestData.LikeMode), each with its HUD parts and result panel prefab.
    /// </summary>
    static class Normal_Modes
    {
        /// <summary>Adds the mode's settlement; false for a plain level, which keeps the normal one.</summary>
        public static bool Finish(GameObject managers, GameObject hud, GameObject combo, GameObject finishGrid, GameObject hpGrid)
        {
            var level = (QuestData_Calculator.Instance ?? Host.Find("游戏数据").GetComponent<QuestData_Calculator>()).SelectQuestData;
            if (SceneManager.GetActiveScene().name.EndsWith("MainScene_Infinity"))
            {
                Make.Add<RogueMode_Manager>(managers);
                Make.Add<InfinityMode_ComboShow>(combo, c => c.Manager = combo.GetComponent<ComboManager>());
                Make.Add<QuestData_GameFinishInfo_Rogue>(managers, f =>
                {
                    f.GameFinish_Prefab = RoguePanel();
                    f.GameFinish_Grid = finishGrid.transform;
                    f.HP_Grid = hpGrid;
                    f.HP_Prefab = MainScene_Normal.HpPrefab();
                });
            }
            else if (level.TipValue > 0)
                Make.Add<QuestData_GameFinishInfo_Tip>(managers, f =>
                {
                    f.GameFinish_Prefab = TipPanel();
                    f.GameFinish_Grid = finishGrid.transform;
                    f.HP_Grid = hpGrid;
                    f.HP_Prefab = MainScene_Normal.HpPrefab();
                    f.TargetBar = Make.Image("小费进度", hud);
                    f.Target_Show = Make.Text("小费目标", hud);
                    f.Now_Show = Make.Text("小费数", hud);
                });
            else if (level.LikeMode)
                Make.Add<LikeMode_Manager>(managers, f =>
                {
                    f.GameFinish_Prefab = LikePanel();
                    f.GameFinish_Grid = finishGrid.transform;
                    f.HP_Grid = hpGrid;
                    f.HP_Prefab = MainScene_Normal.HpPrefab();
                });
            else
                return false;
            return true;
        }

        /// <summary>What every result panel has: the two texts, the level-select (back to the map) and next buttons, the mask, the scene changer.</summary>
        static (Text info, Text value, GameObject select, Button next, GameObject mask, GC_ChangeScene change) Common(GameObject panel)
        {
            var back = Make.Add<GC_ChangeScene>(Make.Go("返回地图", panel), c => c.SceneID = "MapScene");
            return (Make.Text("说明", panel), Make.Text("数值", panel), Make.Button("选关按钮", panel, back.Cmd_ChangeScene, false).gameObject,
                Make.Button("下一关按钮", panel, null, false), Make.Image("下一关遮罩", panel, false).gameObject, Make.Add<GC_ChangeScene>(Make.Go("场景切换", panel)));
        }

        /// <summary>The tip result: tips against the target, then the payout and stars on a pass.</summary>
        static GameObject TipPanel()
        {
            var panel = Make.Go("小费结算界面");
            var c = Common(panel);
            var p = Make.Add<QuestData_GameFinishPanel_Tip>(panel, p =>
            {
                p.GameFinishPanel = Make.Go("通关", panel);
                p.GameOverPanel = Make.Go("未通关", panel);
                p.Star_1 = Make.Image("星星1", panel).gameObject;
                p.Star_2 = Make.Image("星星2", panel).gameObject;
                p.Star_3 = Make.Image("星星3", panel).gameObject;
                (p.NowInfo_Show, p.GetCoin_Show, p.QuestSelectButton, p.NextQuestMask, p.ChangeSceneUnit) = (c.info, c.value, c.select, c.mask, c.change);
                p.NextQuestButton = c.next.gameObject;
                p.MoneyAudio = Make.Clip("收钱");
            });
            c.next.onClick.AddListener(p.Cmd_ButtonDown_NextQuest);
            return Make.Prefab(panel);
        }

        /// <summary>The Infinity result: the total score, then the buttons.</summary>
        static GameObject RoguePanel()
        {
            var panel = Make.Go("无尽结算界面");
            var c = Common(panel);
            var p = Make.Add<QuestData_GameFinishPanel_Rogue>(panel, p =>
            {
                p.UIAnimator = Make.Animator(panel, "默认阶段", "第一阶段:2");
                (p.NowInfo_Show, p.GetCoin_Show, p.QuestSelectButton, p.NextQuestMask, p.ChangeSceneUnit) = (c.info, c.value, c.select, c.mask, c.change);
                p.NextQuestButton = c.next.gameObject;
                p.MoneyAudio = Make.Clip("收钱");
            });
            c.next.onClick.AddListener(p.Cmd_ButtonDown_NextQuest);
            return Make.Prefab(panel);
        }

        /// <summary>The like result: likes, likes × value, the payout, then the buttons; a lost level shows only the game-over panel with its own way back.</summary>
        static GameObject LikePanel()
        {
            var panel = Make.Go("集赞结算界面");
            var c = Common(panel);
            var p = Make.Add<QuestData_GameFinishPanel_Like>(panel, p =>
            {
                p.GameFinishPanel = Make.Go("通关", panel);
                p.GameOverPanel = Make.Go("未通关", panel);
                p.InComingPerLike = 5;
                p.UIAnimator = Make.Animator(panel, "默认阶段", "第一阶段:2", "第三阶段:1.5");
                (p.NowInfo_Show, p.GetCoin_Show, p.QuestSelectButton, p.NextQuestMask, p.ChangeSceneUnit) = (c.info, c.value, c.select, c.mask, c.change);
                p.NextQuestButton = c.next.gameObject;
                p.MoneyAudio = Make.Clip("收钱");
            });
            Make.Button("返回按钮", p.GameOverPanel, panel.transform.Find("返回地图").GetComponent<GC_ChangeScene>().Cmd_ChangeScene);
            c.next.onClick.AddListener(p.Cmd_ButtonDown_NextQuest);
            return Make.Prefab(panel);
        }
    }
}
