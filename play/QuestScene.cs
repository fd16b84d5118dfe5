using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Level select: one icon per level of the chosen map and mode, the chosen level's info panel
    /// with its start button, the target-score table, an upgrade's detail panel and the way back
    /// to the map.
    /// </summary>
    static class QuestScene
    {
        /// <summary>Target scores as a designer would type them for a few levels; the rest are interpolated.</summary>
        public static List<QuestInfo> EditQuestInfo() => new List<QuestInfo>
        {
            new QuestInfo { QuestNum = 0, QuestScore = 100 },
            new QuestInfo { QuestNum = 4, QuestScore = 200 },
            new QuestInfo { QuestNum = 10, QuestScore = 500 },
            new QuestInfo { QuestNum = 24, QuestScore = 1200 },
        };

        public static void Build()
        {
            GameData.Ensure();
            var ui = Make.Go("界面UI");
            var buttons = Make.Add<ButtonManager>(ui, b => b.BackSceneID = "MapScene");
            var change = Make.Add<GC_ChangeScene>(Make.Go("场景切换", ui));

            var select = Make.Go("关卡选择", ui);
            var grid = Make.Go("关卡网格", select);

            var info = Make.Go("关卡信息", select, false);
            var creator = Make.Add<QuestData_IconCreator>(select, c =>
            {
                c.QuestIcon_Prefab = IconPrefab();
                c.QuestIcon_Grid = grid;
                c.QuestInfoPanel = info;
                c.QuestNum_Show = Make.Text("关卡编号", info);
                c.StarScore_Show = new List<Text> { Make.Text("一星目标", info), Make.Text("二星目标", info), Make.Text("三星目标", info) };
                c.QuestRule_Show = Make.Text("关卡规则", info);
                c.QuestSceneID = new List<string> { "MainScene_Normal", "MainScene_Normal", IceScene.Name };
                c.ChangeSceneUnit = change;
            });
            creator.StartButton = Make.Button("开始按钮", info, creator.Cmd_ButtonDown_StartQuest, false).gameObject;

            Make.Add<QuestInfoManager>(Make.Go("关卡目标", select), m =>
            {
                m.EditQuestInfo = EditQuestInfo();
                m.CurrectQuestInfo = new List<QuestInfo>();
            });

            // The detail panel of an upgrade; the button shows the first upgrade as a scene's button would.
            var detailPanel = Make.Go("升级详情面板", ui, false);
            Make.Text("标题", detailPanel, "升级详情");
            var detail = Make.Add<DetailPanelController>(ui, d => d.Panel = detailPanel);
            Make.Button("关闭详情", detailPanel, () => detail.ShowDetail(null));
            Make.Button("升级详情", select, () => detail.ShowDetail(QuestData_Calculator.Instance.LvUpInfoList[0]));

            buttons.Panels = new List<GameObject> { detailPanel };
            var back = Make.Button("返回按钮", ui, null);
            back.onClick.AddListener(Make.Add<UI_BackButton>(back.gameObject).Cmd_ButtonDown_Back);
        }

        /// <summary>The level icon asset: number, three stars, gold outline, frame, photo, mode badges.</summary>
        static GameObject IconPrefab()
        {
            var icon = Make.Go("关卡图标");
            icon.AddComponent<Image>();
            var q = Make.Add<QuestData_Icon>(icon, i =>
            {
                i.QuestShow = Make.Text("编号", icon);
                i.Star_1 = Make.Image("星_1", icon).gameObject;
                i.Star_2 = Make.Image("星_2", icon).gameObject;
                i.Star_3 = Make.Image("星_3", icon).gameObject;
                i.GoldOutLine = Make.Image("金边", icon).gameObject;
                i.PhotoFrame = Make.Image("相框", icon);
                i.PhotoFrame_Colors = new List<Color> { Color.white, new Color(0.5f, 0.5f, 0.5f) };
                i.Photo = Make.Image("照片", icon);
                i.PhotoType = new List<Sprite> { Make.Sprite("照片_普通"), Make.Sprite("照片_金"), Make.Sprite("照片_锁") };
                i.NormalMode_Show = Make.Image("普通模式", icon).gameObject;
                i.LikeMode_Show = Make.Image("点赞模式", icon).gameObject;
            });
            icon.AddComponent<Button>().onClick.AddListener(q.Cmd_ButtonDown_SelectQuest);
            return Make.Prefab(icon);
        }
    }
}
