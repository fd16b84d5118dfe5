/*
 * Drives the map scene: entry animations, area and mode locks, tips, currency labels, panels and
 * saving progress. Each test starts on the map. Some tests change progress directly through Data,
 * the QuestData_Calculator singleton, and then reopen the scene with Host.Open so the buttons
 * refresh from it. Statics are not reset between opens within one test, so the changes carry over,
 * and a second open counts as a repeat visit.
 */
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MapSceneTests : GameTest
    {
        public MapSceneTests() => Open("MapScene");

        void ClearLevels(System.Func<QuestData, bool> which)
        {
            // Sets Score 2 on each matching quest, found by TrueQuestNum. In these tests Score 2
            // is enough to count a level as cleared for unlocking.
            foreach (var q in Data.AllQuestData.Where(which)) Data.Cmd_FindCurrectScore(q.TrueQuestNum).Score = 2;
        }

        void LevelUpgrades(int levels)
        {
            // Raises the first `levels` upgrades to level 1, which counts toward the area's
            // upgrade progress.
            foreach (var u in Data.LvUpInfoList.Take(levels)) u.NowLv = 1;
        }

        [Fact]
        public void AfterLoadingTheEntryPlaysAndTheCarDrivesIn()
        {
            Do("wait 0.5");
            // The car is hidden at 0.5 s. By 4.5 s the entry state is playing and the car sits at
            // (-200, -300).
            Assert.False(Find("小车").activeSelf);
            Do("wait 4");
            Assert.Equal("进场动效", Get<Animator>("地图界面").CurrentState);
            Assert.True(Find("小车").activeSelf);
            Assert.Equal(new Vector2(-200, -300), Find("小车").GetComponent<RectTransform>().anchoredPosition);
        }

        [Fact]
        public void ASecondVisitPlaysTheOtherEntry()
        {
            Do("wait 3");
            // A second open within the same test plays the other entry animation.
            Host.Open("MapScene");
            Do("wait 3");
            Assert.Equal("进场动效2", Get<Animator>("地图界面").CurrentState);
        }

        [Fact]
        public void ALockedAreaShowsItsUpgradeProgress()
        {
            // Area 1 starts locked with 0/3 upgrades, while area 0 is open.
            Assert.True(Get<Image>("地图按钮_1/锁").enabled);
            Assert.Equal("0/3", Get<Text>("地图按钮_1/升级进度/进度").text);
            Assert.False(Get<Image>("地图按钮_0/锁").enabled);

            LevelUpgrades(3);
            // Three upgrades fill the progress to 3/3, but the area stays locked until the mode-0
            // levels of map 0 are cleared too. Clearing them unlocks the area and hides the
            // progress.
            Host.Open("MapScene");
            Assert.Equal("3/3", Get<Text>("地图按钮_1/升级进度/进度").text);
            Assert.True(Get<Image>("地图按钮_1/锁").enabled);

            ClearLevels(q => q.MapMode == 0 && q.PlayMode == 0);
            Host.Open("MapScene");
            Assert.False(Get<Image>("地图按钮_1/锁").enabled);
            Assert.False(Find("地图按钮_1/升级进度").activeSelf);

            // 99: never unlocks
            var area = Get<MapSelect_Button>("地图按钮_1");
            area.UnlockType = 99;
            // Recomputes the lock state without reopening the scene.
            area.Manager.Cmd_RefreshMapStatus();
            Assert.True(Get<Image>("地图按钮_1/锁").enabled);
        }

        [Fact]
        public void TappingASelectedAreaEntersItsLevels()
        {
            Do("wait 4");
            // The first click only selects the area (NowPlayMap 0). A second click on the selected
            // area loads the level scene.
            Do("click 地图按钮_0");
            Assert.Equal(0, Data.NowPlayMap);
            Do("wait 0.2");
            Assert.Equal("选中", Get<Animator>("地图按钮_0").CurrentState);
            Do("click 地图按钮_0");
            Do("wait 1");
            Assert.Equal("QuestScene", Do("scene"));
        }

        [Fact]
        public void ALockedAreaShowsTheUnlockTipForAWhile()
        {
            Do("wait 1");
            Do("click 地图按钮_1");
            // A locked area is not selected (NowPlayMap stays -1). Its tip shows and is hidden
            // again after 1.6 s.
            Assert.Equal(-1, Data.NowPlayMap);
            Assert.Equal("通关前一关卡且累计解锁3级升级项后解锁。", Get<Text>("解锁提示").text);
            Assert.True(Get<Text>("解锁提示").enabled);
            Do("wait 1.6");
            Assert.False(Get<Text>("解锁提示").enabled);
        }

        [Fact]
        public void TheSecondModeOpensOnceTheFirstIsCleared()
        {
            Assert.True(Get<Image>("模式_1/锁").enabled);
            // Mode 1 is locked, so the click keeps mode 0.
            Do("click 模式_1");
            Assert.Equal(0, Data.NowPlayMode);

            // Clearing every mode-0 quest lets mode 1 be chosen. Area 1 is still locked in mode 1.
            ClearLevels(q => q.PlayMode == 0);
            Host.Open("MapScene");
            Do("click 模式_1");
            Assert.Equal(1, Data.NowPlayMode);
            Assert.Equal("模式选择_选中", Get<Animator>("模式_1").CurrentState);
            Assert.True(Get<Image>("地图按钮_1/锁").enabled);
        }

        [Fact]
        public void InfinityOpensAfterTheHundredthLevel()
        {
            Do("click 无尽模式");
            Assert.Equal("MapScene", Do("scene"));
            Assert.True(Get<Image>("无尽模式/锁").enabled);

            // Index 99 is the hundredth score entry; clearing it unlocks the button, and a click
            // then loads the infinity scene.
            Data.AllScoreInfo[99].Score = 2;
            Host.Open("MapScene");
            Assert.False(Get<Image>("无尽模式/锁").enabled);
            Do("click 无尽模式");
            Assert.Equal("MainScene_Infinity", Do("scene"));
        }

        [Fact]
        public void FeaturesNotReadyShowComingSoon()
        {
            Do("click 抽奖");
            Assert.Equal("敬请期待", Get<Text>("解锁提示").text);
            Do("click 地图按钮_1");
            Do("click 未开放");
            // Clicking a locked area shows its own tip, not the coming-soon text. After that tip
            // times out, the other button shows the coming-soon text again.
            Assert.NotEqual("敬请期待", Get<Text>("解锁提示").text);
            Do("wait 1.6");
            Do("click 敬请期待");
            Assert.Equal("敬请期待", Get<Text>("解锁提示").text);
        }

        [Fact]
        public void CurrencyLabelsFollowTheTotals()
        {
            // The labels pick up the new totals within 0.1 s.
            Data.Coin = 321;
            LootManager.Instance.CandyCount = 4;
            LootManager.Instance.ChinaCoinCount = 9;
            Do("wait 0.1");
            Assert.Equal("321", Get<Text>("金币").text);
            Assert.Equal("4", Get<Text>("糖果").text);
            Assert.Equal("9", Get<Text>("铜钱").text);
        }

        [Fact]
        public void TheWorkshopButtonOpensItsPanelAndBackClosesIt()
        {
            Do("click 工坊按钮");
            Assert.True(Find("工坊面板").activeSelf);
            Do("click 返回按钮");
            Assert.False(Find("工坊面板").activeSelf);
        }

        [Fact]
        public void ResetClearsTheAreaSelection()
        {
            Do("click 地图按钮_0");
            // Resetting puts NowPlayMap back to -1 and the button back in its default state.
            Do("click 重置选择");
            Assert.Equal(-1, Data.NowPlayMap);
            Assert.Equal("默认", Get<Animator>("地图按钮_0").CurrentState);
        }

        [Fact]
        public void UnlockingTheMapMaxesItsScoresAndUpgrades()
        {
            Do("click 地图按钮_0");
            // Unlocking the selected map sets each mode-0 quest of map 0 to score 6 and loads the
            // level scene. The quest numbered LevelsPerMap stays at 0, and map 0's upgrades go to
            // MaxLv.
            Do("click 解锁本图");
            Assert.Equal("QuestScene", Do("scene"));
            Assert.All(Data.AllQuestData.Where(q => q.MapMode == 0 && q.PlayMode == 0), q => Assert.Equal(6, Data.Cmd_FindCurrectScore(q.TrueQuestNum).Score));
            Assert.Equal(0, Data.Cmd_FindCurrectScore(GameData.LevelsPerMap).Score);
            var chef = Data.LvUpInfoList.Where(u => u.UnlcokMap == 0).ToList();
            Assert.All(chef, u => Assert.Equal(u.MaxLv, u.NowLv));
            // Each level costs Cost_Base * 2^level: 100 * (1 + 2 + 4) + 120 * 7 + 80 * 31.
            Assert.Equal(700 + 840 + 2480, Data.CharacterInfoList.Single(c => c.Type == "厨师").NowExp);
        }

        [Fact]
        public void ProgressIsSavedAndReadOnTheNextStart()
        {
            Data.Coin = 55;
            Data.AllScoreInfo[3].Score = 4;
            Data.LvUpInfoList[2].NowLv = 2;
            // Writes the changed coins, score and upgrade level to SaveDir.
            Data.Cmd_SaveScoreData();
            PlayerLoop.Reset();
            // A new Host on the same SaveDir stands for the next start of the program, and the
            // values checked are the ones it reads.
            new Play.Host(SaveDir).Open("MapScene");
            Assert.Equal(55, Data.Coin);
            Assert.Equal(4, Data.AllScoreInfo[3].Score);
            Assert.Equal(2, Data.LvUpInfoList[2].NowLv);
        }
    }
}
