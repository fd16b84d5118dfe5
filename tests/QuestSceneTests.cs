/*
 * Checks the level-select scene of map area 0: level icons, level info, target scores, the upgrade
 * panel, unlocking and locked levels. The constructor wraps PlayerLoop.SceneBuilder so that each
 * scene name is appended to loaded before the previous builder runs, and then opens MapScene.
 * Tests write scores through Score before calling EnterArea0, so the icons are built with those
 * scores.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class QuestSceneTests : GameTest
    {
        /// <summary>
        /// Scene names in build order, used to check that starting a level passes through
        /// DataResetScene.
        /// </summary>
        readonly List<string> loaded = new List<string>();

        public QuestSceneTests()
        {
            var build = PlayerLoop.SceneBuilder;
            // The previous builder is captured first and still called, so scenes load as before
            // and are also recorded.
            PlayerLoop.SceneBuilder = name => { loaded.Add(name); build(name); };
            Open("MapScene");
        }

        void EnterArea0()
        {
            Do("wait 4");
            Do("click 地图按钮_0");
            Do("click 地图按钮_0");
            Do("wait 1");
            Assert.Equal("QuestScene", Do("scene"));
        }

        ScoreInfo Score(int trueQuestNum) => Data.Cmd_FindCurrectScore(trueQuestNum);
        static bool Shown(string name) => Find(name).activeInHierarchy;

        [Fact]
        public void IconsShowNumberStarsPerfectFrameAndLikeBadge()
        {
            // A score of 6 gives icon 1 three stars, and with NoWaste and CompleteOrder also the
            // gold frame and 照片_金. A score of 4 gives icon 2 two stars. Icon N belongs to
            // TrueQuestNum N − 1.
            Score(0).Score = 6; Score(0).NoWaste = true; Score(0).CompleteOrder = true;
            Score(1).Score = 4;
            EnterArea0();
            Assert.Equal(25, Find("关卡网格").transform.childCount);
            Assert.Equal("1", Get<Text>("关卡图标_1/编号").text);
            Assert.True(Shown("关卡图标_1/星_3") && Shown("关卡图标_1/金边"));
            Assert.Equal("照片_金", Get<Image>("关卡图标_1/照片").sprite.name);
            Assert.True(Shown("关卡图标_2/星_2"));
            Assert.False(Shown("关卡图标_2/星_3") || Shown("关卡图标_2/金边"));
            Assert.True(Shown("关卡图标_5/点赞模式"));
            Assert.False(Shown("关卡图标_5/普通模式"));
        }

        [Fact]
        public void ChoosingALevelShowsItsInfoAndStartGoesThroughDataResetScene()
        {
            EnterArea0();
            Assert.False(Shown("关卡信息"));
            Do("click 关卡图标_1");
            Assert.Equal("第1关", Get<Text>("关卡编号").text);
            Assert.Equal(new[] { "30", "60", "90" }, new[] { "一星目标", "二星目标", "三星目标" }.Select(n => Get<Text>(n).text));
            Assert.Equal("普通模式", Get<Text>("关卡规则").text);
            Do("click 开始按钮");
            // Only the loads after QuestScene are compared, so the earlier MapScene and QuestScene
            // loads do not affect the check.
            Assert.Equal(new[] { "DataResetScene", "MainScene_Normal" }, loaded.Skip(loaded.IndexOf("QuestScene") + 1));
            Assert.Equal(0, Data.SelectQuestData.TrueQuestNum);
        }

        [Fact]
        public void TargetScoresBetweenEditedLevelsAreInterpolated()
        {
            EnterArea0();
            var table = Get<QuestInfoManager>("关卡目标").CurrectQuestInfo.Select(q => q.QuestScore).ToList();
            Assert.Equal(25, table.Count);
            // The first three targets rise by 25 each; between indices 7 and 17 the targets rise
            // by 500 over ten levels.
            Assert.Equal(new[] { 100, 125, 150 }, table.Take(3));
            Assert.Equal(350, table[7]);
            Assert.Equal(850, table[17]);
        }

        [Fact]
        public void TheUpgradeDetailPanelOpensAndCloses_BackThenLeaves()
        {
            EnterArea0();
            Do("click 升级详情");
            Assert.True(Shown("升级详情面板"));
            Do("click 关闭详情");
            Assert.False(Shown("升级详情面板"));
            Do("click 升级详情");
            // 返回按钮 with the panel open closes the panel and stays in QuestScene; only a second
            // press goes back to MapScene.
            Do("click 返回按钮");
            Assert.False(Shown("升级详情面板"));
            Assert.Equal("QuestScene", Do("scene"));
            Do("click 返回按钮");
            Assert.Equal("MapScene", Do("scene"));
        }

        [Fact]
        public void ALevelIsSelectableOnlyOnceThePreviousScoredTwo()
        {
            // A score of 2 on TrueQuestNum 1 opens icon 3 (TrueQuestNum 2) but not icon 4, whose
            // previous level has no score.
            Score(1).Score = 2;
            EnterArea0();
            Do("click 关卡图标_4");
            Assert.False(Shown("关卡信息"));
            Do("click 关卡图标_3");
            Assert.Equal("第3关", Get<Text>("关卡编号").text);
            Assert.Equal(2, Data.NowPlayQuest);
        }

        [Fact]
        public void ALockedLevelShowsTheLockAndRefuses()
        {
            // Gives a score of 2 to every quest of PlayMode 0 and to every quest numbered below
            // 74, so only other-mode quests numbered 74 or above stay unscored. MapScene is
            // reopened after these writes, and then 模式_1 is chosen.
            foreach (var q in Data.AllQuestData.Where(q => q.PlayMode == 0 || q.TrueQuestNum < 74)) Score(q.TrueQuestNum).Score = 2;
            Open("MapScene");
            Do("click 模式_1");
            EnterArea0();
            Assert.Equal("照片_锁", Get<Image>("关卡图标_25/照片").sprite.name);
            Do("click 关卡图标_25");
            Assert.False(Shown("关卡信息"));
            Assert.False(Shown("开始按钮"));
            Assert.Equal("QuestScene", Do("scene"));
        }
    }
}
