/*
 * Checks the ice level's upgrade panel against a save file that each test writes before the scene
 * opens. Start writes coins and (IDNum, NowLv) pairs in the SaveData_Ice shape that a finished day
 * writes, then opens the level so the save is read on load. Zoom clicks a station and waits for
 * the view to settle before its upgrade is read or bought.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class IceUpgradeTests : GameTest
    {
        string SaveFile => Path.Combine(SaveDir, "Save", "LvUpData.json");
        static string Text(string name) => Get<Text>(name).text;
        static int Coins => LvUpData.Instance.CoinCount;

        /// <summary>Opens the ice level on a save as a finished day writes it: coins and (IDNum, level) pairs.</summary>
        void Start(int coins, params (int id, int lv)[] levels)
        {
            // SaveDir is new for each test, so the Save folder has to be created.
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            var save = new SaveData_Ice { CoinCount = coins, LvUpSaveList = levels.Select(l => new LvUpSave { IDNum = l.id, NowLv = l.lv }).ToList() };
            File.WriteAllText(SaveFile, JsonUtility.ToJson(save, true));
            // Opens only after the file is written, so the level loads these values.
            Open("MainScene_Icecream");
        }

        void Zoom(string station)
        {
            Do("click 设备_" + station);
            // Waits out the zoom, after which the overview is scaled to 2.
            Do("wait 0.6");
        }

        [Fact]
        public void AStationIsZoomedToAndItsUpgradeBoughtThroughTheDialogAndSaved()
        {
            // 100 coins and no levels bought: the tub upgrade is at Lv.0 of 2 and costs 20.
            Start(100);
            Do("click 升级界面按钮");
            Zoom("冰淇淋台");
            Assert.Equal(2f, Find("设备总览").transform.localScale.x);
            Assert.Equal(1, Find("升级项网格").transform.childCount);
            Assert.Equal("冰淇淋桶扩容", Text("升级项详情/名称"));
            Assert.Equal("Lv.0/Lv.2", Text("升级项详情/等级"));
            Assert.Equal("20", Text("升级项详情/费用"));

            Do("click 升级按钮");
            Assert.Equal("确定花费20升级冰淇淋桶扩容吗？", Text("确认文字"));
            // Confirming charges the shown price: 100 − 20 = 80. A second level at 40 leaves 40
            // and reaches Lv.Max.
            Do("click 确定");
            Assert.False(Find("二次确认").activeSelf);
            Assert.Equal("80", Text("冰淇淋币"));
            Assert.Equal("Lv.1/Lv.2", Text("升级项(Clone)/等级"));

            // The next level is asked and charged at the price shown.
            Assert.Equal("40", Text("升级项详情/费用"));
            Do("click 升级按钮");
            Assert.Equal("确定花费40升级冰淇淋桶扩容吗？", Text("确认文字"));
            Do("click 确定");
            Assert.Equal(40, Coins);
            Assert.Equal("Lv.Max", Text("升级项详情/等级"));

            var save = JsonUtility.FromJson<SaveData_Ice>(File.ReadAllText(SaveFile));
            Assert.Equal(40, save.CoinCount);
            // IDNum 0 holds the tub upgrade, saved at level 2. Reopening the scene reads back the
            // coins and the level.
            Assert.Equal(2, save.LvUpSaveList.Single(s => s.IDNum == 0).NowLv);
            Host.Open("MainScene_Icecream");
            Assert.Equal(40, Coins);
            Assert.Equal(2, LvUpData.Instance.Cmd_ReturnCurrectLvUpInfo("冰淇淋桶扩容").NowLv);
        }

        [Theory]
        [InlineData("冰淇淋台", "已满级。")]
        [InlineData("松饼台", "货币不足，无法升级。")]
        [InlineData("小料台", "把升级项精美包装升级到1级后解锁。")]
        public void AnUpgradeThatCannotBeBoughtShowsWhyForAWhile(string station, string tip)
        {
            // 50 coins, with upgrade 0 already at level 2. Each station then gives its own
            // refusal: maxed, too few coins, or a locked prerequisite.
            Start(50, (0, 2));
            Do("click 升级界面按钮");
            Zoom(station);
            Do("click 升级按钮");
            Assert.False(Find("二次确认").activeSelf);
            Assert.True(Find("提示").activeSelf);
            Assert.Equal(tip, Text("提示"));
            // The tip hides after 1.5 s, and no coins are spent.
            Do("wait 1.5");
            Assert.False(Find("提示").activeSelf);
            Assert.Equal(50, Coins);
        }

        [Fact]
        public void ThePanelOpensByItselfWhenTheDayEndsAndWorksWhileThePlayWaits()
        {
            Start(100);
            // QuestTime 1 makes the day end almost at once.
            IceQuestEventManager.Instance.QuestTime = 1;
            for (int i = 0; i < 200 && Find("冰淇淋结算界面(Clone)") == null; i++) Do("wait 1");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Find("升级界面").activeSelf);

            Zoom("小料台");
            Do("click 升级按钮");
            Do("wait 1.5");
            Assert.False(Find("提示").activeSelf);

            // Buying this upgrade costs 30 (100 → 70). The locked station then shows its buy
            // button text.
            Zoom("组装台");
            Assert.Equal("精美包装", Text("升级项详情/名称"));
            Do("click 升级按钮");
            Do("click 确定");
            Assert.Equal(70, Coins);
            Zoom("小料台");
            Assert.Equal("升级", Text("升级项详情/升级按钮/按钮文字"));
        }

        [Fact]
        public void BoughtLevelsWorkWhenTheDayStarts()
        {
            // The seeded levels show from the start: MedalRate_Package is 30 and each tub's
            // MaxCount is 8.
            Start(0, (0, 2), (1, 1));
            Assert.Equal(30f, IcePlayerDataManager.Instance.MedalRate_Package);
            for (int n = 1; n <= 4; n++) Assert.Equal(8, Get<EventUnit_Inventory>("冰淇淋台_" + n).ItemList[0].MaxCount);
            // Waits up to 40 s for tub 4 to refill to its new maximum.
            for (int i = 0; i < 40 && Get<EventUnit_Inventory>("冰淇淋台_4").ItemList[0].Count < 8; i++) Do("wait 1");
            Assert.Equal("冰淇淋球8", Text("冰淇淋台_1/内容"));
            Assert.Equal("冰淇淋球8", Text("冰淇淋台_4/内容"));
        }
    }
}
