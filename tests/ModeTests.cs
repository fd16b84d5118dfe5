/*
 * Drives three end-of-level modes through scripted input and checks their result panels, saved
 * score and coins: the tip-target level 7, the Infinity run entered from the map, and like-mode
 * levels. Private helpers hold the shared steps: EnterInfinity prepares the map and enters the
 * run, ServeAndCollect serves one head guest and picks up its pay, Waste makes a drink and drags
 * it to the bin, and WaitFor polls until a named object exists. Panel checks depend on order,
 * because the same 说明 and 数值 fields change text as the panel advances, so each read sits before or
 * after a fixed wait.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The tip-target level, the Infinity run and the like-mode level.</summary>
    public class ModeTests : LevelTest
    {
        /// <summary>
        /// Writes a score of 2 to entry 99 between two opens of MapScene, so the map that receives
        /// the 无尽模式 click is loaded with that score already set.
        /// </summary>
        void EnterInfinity()
        {
            Open("MapScene");
            Data.AllScoreInfo[99].Score = 2;
            Open("MapScene");
            Do("click 无尽模式");
        }

        /// <summary>Serves the head guest and collects the coins.</summary>
        void ServeAndCollect()
        {
            ServeHead();
            CollectCoins();
        }

        /// <summary>A drink made and thrown away: one waste.</summary>
        void Waste()
        {
            // These are the same steps NormalLevelTests uses to reach a WasteCount of 1; in a run
            // with lives each call costs one, and LosingEveryLifeEndsTheRunBeforeItsTime needs
            // three calls to end the run.
            Do("click 饮料按钮");
            Do("wait 1.1");
            Do("click 装杯按钮");
            Do("drag 饮料货架_0/饮料(Clone) 垃圾桶");
            Do("wait 0.1");
        }

        void WaitFor(string name)
        {
            // Polls in 0.1 steps for at most 1500 steps and then asserts, so a panel that never
            // appears fails here rather than at a later lookup.
            for (int i = 0; i < 1500 && Find(name) == null; i++) Do("wait 0.1");
            Assert.NotNull(Find(name));
        }

        static string Text(string name) => Get<Text>(name).text;

        [Fact]
        public void TipsFromServedGuestsReachTheTargetAndPassTheLevel()
        {
            OpenLevel(7);
            Assert.Equal("5", Text("小费目标"));
            while (Find("小费结算界面(Clone)") == null) ServeAndCollect();
            // TipCount is read only after the loop has stopped serving. Worked example: with 5
            // tips the panel first reads "5/5", then after 2.1 shows 50, the coin total is 50 and
            // the saved score is 6.
            int tips = QuestData_GameFinishInfo_Tip.TipCount;
            Assert.Equal(tips.ToString(), Text("小费数"));
            Assert.Equal($"{tips}/5", Text("小费结算界面(Clone)/数值"));
            Do("wait 2.1");
            Assert.Equal("最终收入：", Text("小费结算界面(Clone)/说明"));
            Assert.Equal((tips * 10).ToString(), Text("小费结算界面(Clone)/数值"));
            Assert.True(Find("星星3").activeSelf);
            Assert.Equal(6, Data.SelectScoreInfo.Score);
            Assert.Equal(tips * 10, Data.Coin);
        }

        [Fact]
        public void ATipLevelFailsWhenTimeRunsOutShortOfTheTarget()
        {
            OpenLevel(7);
            // Waits past the level's time without serving anyone, so the tips stay at 0 of the
            // target 5 and neither score nor coins are paid.
            Do("wait 61.2");
            Assert.True(Find("小费结算界面(Clone)/未通关").activeSelf);
            Assert.False(Find("小费结算界面(Clone)/通关").activeSelf);
            Assert.Equal("0/5", Text("小费结算界面(Clone)/数值"));
            Do("wait 2.1");
            Assert.True(Find("下一关遮罩").activeSelf);
            Assert.Equal(0, Data.SelectScoreInfo.Score);
            Assert.Equal(0, Data.Coin);
        }

        [Fact]
        public void AnInfinityRunFromTheMapEndsOnItsTotalScoreThenGoesBack()
        {
            EnterInfinity();
            Assert.Equal("MainScene_Infinity", Do("scene"));
            ServeAndCollect();
            // The income from one served guest; the final panel must show exactly this as the
            // run's total score.
            int income = QuestEventManager.Instance.QuestIncome_Now;
            Assert.True(income > 0);
            WaitFor("无尽结算界面(Clone)");
            Assert.Equal("累计得分：", Text("无尽结算界面(Clone)/说明"));
            Assert.Equal(income.ToString(), Text("无尽结算界面(Clone)/数值"));
            Do("wait 2.1");
            Do("click 下一关按钮");
            Assert.Equal("MapScene", Do("scene"));
        }

        [Fact]
        public void LosingEveryLifeEndsTheRunBeforeItsTime()
        {
            EnterInfinity();
            Do("wait 2");
            Waste();
            Waste();
            // Two wastes leave one full heart among the GameFinishInfo_HP children. The third
            // waste ends the run at once, and a QuestTimer below 10 is this test's check that it
            // ended early.
            Assert.Equal(1, Find("血量").GetComponentsInChildren<GameFinishInfo_HP>().Count(h => h.HP_Full.activeSelf));
            Waste();
            Assert.NotNull(Find("无尽结算界面(Clone)"));
            Assert.True(QuestEventManager.Instance.QuestTimer < 10);
        }

        [Fact]
        public void ALikeLevelEndsOnItsLikePanelAndPaysTheLikes()
        {
            OpenLevel(4);
            ServeAndCollect();
            WaitFor("集赞结算界面(Clone)");
            Assert.Equal("获赞：", Text("集赞结算界面(Clone)/说明"));
            // One served guest gives one like. As the waits pass, 数值 steps through "1", "1×5" and
            // "5", so 1 like pays 5 coins.
            Assert.Equal("1", Text("集赞结算界面(Clone)/数值"));
            Do("wait 2.2");
            Assert.Equal("1×5", Text("集赞结算界面(Clone)/数值"));
            Do("wait 1");
            Do("wait 0.5");
            Assert.Equal("最终收入：", Text("集赞结算界面(Clone)/说明"));
            Assert.Equal("5", Text("集赞结算界面(Clone)/数值"));
            Assert.True(Find("集赞结算界面(Clone)/选关按钮").activeSelf);
            Assert.Equal(5, Data.Coin);
        }

        [Fact]
        public void ALikeLevelLostOnLivesShowsOnlyTheGameOverPanel()
        {
            Open("MapScene");
            // Picks the first quest that is both like-mode and lives-limited, and uses its index
            // in AllQuestData as the level number.
            OpenLevel(Data.AllQuestData.FindIndex(q => q.LikeMode && q.HPLimit));
            Do("wait 2");
            Waste();
            Waste();
            Waste();
            Assert.True(Find("集赞结算界面(Clone)/未通关").activeSelf);
            Assert.False(Find("集赞结算界面(Clone)/通关").activeSelf);
            Do("wait 4");
            // After a loss on lives only the 未通关 part shows: the level-select button stays hidden
            // and no coins are paid, so 未通关/返回按钮 is the way out.
            Assert.False(Find("集赞结算界面(Clone)/选关按钮").activeSelf);
            Assert.Equal(0, Data.Coin);
            Do("click 未通关/返回按钮");
            Assert.Equal("MapScene", Do("scene"));
        }
    }
}
