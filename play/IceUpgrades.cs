using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The ice shop's upgrades: one upgrade a station in LvUpData's list (as its Inspector would hold
    /// them), the upgrade screen (LvUpManager: opened by its button, or by itself once the day ends;
    /// a station zoomed to, its upgrades listed as LvUp_Icon cards, the detail texts, the confirm
    /// dialog) with TipManager's refusal tips, and the parts that apply the bought levels as the day
    /// starts: each tub's capacity, the package medal rate, and the favoured-guest timer (which has
    /// no effect of its own). The level has no pancake station, so its upgrade only waits to be bought.
    /// </summary>
    static class IceUpgrades
    {
        public static void Build(GameObject ui, GameObject managers, GameObject kitchen)
        {
            managers.GetComponent<LvUpData>().LvUpInfoList.AddRange(new[]
            {
                Upgrade(0, "冰淇淋桶扩容", "冰淇淋台", "每个冰淇淋桶多装2球。", 2, 20),
                Upgrade(1, "精美包装", "组装台", "送出的冰淇淋多10%的机会带来勋章。", 3, 30),
                Upgrade(2, "招牌小料", "小料台", "喜欢本店口味的客人来得更勤。", 3, 30, "精美包装", 1),
                Upgrade(3, "松饼加量", "松饼台", "松饼台多备一份松饼。", 3, 100),
            });

            // 开店时按等级生效
            for (int n = 1; n <= 4; n++)
            {
                var tub = kitchen.transform.Find("冰淇淋台_" + n).gameObject;
                Make.Add<LvUp_IcecreamCombine_PackageCount>(tub, p =>
                {
                    p.CurrectLvUpInfoID = "冰淇淋桶扩容";
                    p.CurrectInventory = tub.GetComponent<EventUnit_Inventory>();
                    p.BaseCount = 4;
                    p.PlusCountPerLv = 2;
                });
            }
            Make.Add<LvUp_IcecreamCombine_PackageMedalRate>(managers, p => { p.CurrectLvUpInfoID = "精美包装"; p.BasePackageRate = 20; p.PlusPackageRatePerLv = 10; });
            Make.Add<LvUp_IcecreamCombine_FavorTimer>(managers, f => f.CurrectLvUpInfoID = "招牌小料");

            // 提示
            var tip = Make.Add<TipManager>(managers, t => t.TipTime = 1.5f);
            Set(tip, "TipText", Make.Text("提示", ui));

            // 升级界面：设备总览、升级项列表、详情、二次确认
            var panel = Make.Go("升级界面", ui);
            var main = Make.Go("设备总览", panel);
            var iconPanel = Make.Go("升级项面板", panel);
            var info = Make.Go("升级项详情", panel);
            var dialog = Make.Go("二次确认", panel);
            var manager = Make.Add<LvUpManager>(managers, m =>
            {
                m.LvUpPanel = panel.GetComponent<RectTransform>();
                m.mainPanel = main.GetComponent<RectTransform>();
                m.UpgradeIcon_Panel = iconPanel;
                m.UpgradeIcon_Grid = Make.Go("升级项网格", iconPanel);
                m.UpgradeIcon_Prefab = IconPrefab();
                m.UpgradeInfo_Panel = info;
                m.DoubleChackPanel = dialog;
                m.DoubleChackPanelText = Make.Text("确认文字", dialog);
                m.CoinText = Make.Text("冰淇淋币", panel);
            });
            Set(manager, "LvUpInfo_Text_Name", Make.Text("名称", info));
            Set(manager, "LvUpInfo_Text_Level", Make.Text("等级", info));
            Set(manager, "LvUpInfo_Text_Cost", Make.Text("费用", info));
            Set(manager, "LvUpInfo_Text_Describe", Make.Text("描述", info));
            var buy = Make.Button("升级按钮", info, manager.DoubleChackPanelConfirm);
            Set(manager, "LvUpInfo_Text_Button", Make.Text("按钮文字", buy.gameObject));
            Set(manager, "TextColor", new[] { Color.black, Color.red, Color.white });
            Make.Button("确定", dialog, manager.LvUpConfirm);
            Make.Button("取消", dialog, manager.CloseDoubleChackPanel);
            Make.Button("关闭", panel, manager.OpenPanel);
            Make.Button("升级界面按钮", ui, manager.OpenPanel);

            // 四个设备：点一下镜头移过去并放大，再点一下回到总览
            string[] stations = { "冰淇淋台", "组装台", "小料台", "松饼台" };
            var positions = new Vector2[4];
            var scales = new Vector2[4];
            for (int i = 0; i < 4; i++)
            {
                int index = i;
                var station = Make.Button("设备_" + stations[i], main, () => manager.SelectDevice(index));
                station.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300 + 200 * i, -200);
                positions[i] = new Vector2(600 - 400 * i, 400);
                scales[i] = new Vector2(2, 2);
            }
            Set(manager, "TargetPositions", positions);
            Set(manager, "TargetScales", scales);
        }

        static LvUpInfo Upgrade(int idNum, string id, string type, string describe, int maxLv, int cost, string premise = null, int premiseLv = 0)
        {
            var info = new LvUpInfo { ID = id, IDNum = idNum, Name = id, Describe = describe, Icon = Make.Sprite("图标_" + id), Type = type, MaxLv = maxLv, Cost_Base = cost };
            if (premise != null) info.NameLvInfoList.Add(new NameLvInfo { Lv = 0, PremiseLvUpInfo = premise, PremiseLvUpInfoLv = premiseLv });
            return info;
        }

        /// <summary>One upgrade card: a click selects it, its own button asks to buy it.</summary>
        static GameObject IconPrefab()
        {
            var card = Make.Go("升级项");
            var icon = Make.Add<LvUp_Icon>(card);
            card.AddComponent<Image>();
            card.AddComponent<Button>().onClick.AddListener(icon.ButtonDown_Select);
            var buy = Make.Button("升级", card, icon.ButtonDown_Confirm);
            Set(icon, "NameText", Make.Text("名称", card));
            Set(icon, "levelText", Make.Text("等级", card));
            Set(icon, "CostText", Make.Text("费用", card));
            Set(icon, "DescribeText", Make.Text("描述", card));
            Set(icon, "ButtonText", Make.Text("按钮文字", buy.gameObject));
            Set(icon, "ButtonIcon", Make.Image("图标", card));
            Set(icon, "ButtonArt", new[] { Make.Sprite("按钮_单"), Make.Sprite("按钮_双") });
            Set(icon, "ButtonArtUnits", new[] { card.GetComponent<Image>(), buy.GetComponent<Image>() });
            Set(icon, "TextColor", new[] { Color.black, Color.red });
            Set(icon, "MaxLvIcon", Make.Image("满级", card).gameObject);
            return Make.Prefab(card);
        }

        /// <summary>A private Inspector field, set as the scene file would.</summary>
        static void Set(object component, string field, object value) =>
            component.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, value);
    }
}
