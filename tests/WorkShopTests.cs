/*
 * These tests cover the workshop run, reached either through the map scene's buttons or by opening
 * the workshop scene directly. WaitForOptions polls for upgrade options and checks that the game
 * is paused while they are shown. Clicking an option sets that upgrade's level and brings time
 * back to 1. Guest builds a run limited to one guest type and pushes SelectionTime to
 * float.MaxValue, so that no picks interrupt. Level and Max read and write NowLv through the
 * shared Data.
 */
using System;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The workshop run: entered from the map, random upgrade picks, the workshop guests, the result.</summary>
    public class WorkShopTests : LevelTest
    {
        static int Level(string id) => Data.Cmd_ReturnCurrectLvUpInfo(id).NowLv;
        /// <summary>
        /// Sets each listed id to its own MaxLv.
        /// </summary>
        static void Max(params string[] ids) { foreach (var id in ids) Data.Cmd_ReturnCurrectLvUpInfo(id).NowLv = Data.Cmd_ReturnCurrectLvUpInfo(id).MaxLv; }
        static Transform Options => Find("选项网格").transform;

        void WaitForOptions()
        {
            // Waits up to 40 s in 1 s steps for the option grid to fill.
            for (int i = 0; i < 40 && Options.childCount == 0; i++) Do("wait 1");
            Assert.Equal(0f, Time.timeScale);
        }

        /// <summary>A run that brings only this workshop guest, with no upgrade picks; returns the guest at the head of its line.</summary>
        GuestAction Guest(int type)
        {
            GameData.Ensure();
            Data.SelectQuestData = WorkShopScene.RunData();
            // Keeps only entries equal to type. A fresh ScoreInfo follows, so the run starts with
            // no score.
            Data.SelectQuestData.GuestTypeList.RemoveAll(t => t != type);
            Data.SelectScoreInfo = new ScoreInfo();
            Open(WorkShopScene.Name);
            // Set after Open, so the option screen never opens during this run.
            Get<WorkShop_Manager>("关卡管理").SelectionTime = float.MaxValue;
            return Head(type);
        }

        [Fact]
        public void AWorkshopRunFromTheMapOffersUpgradePicksAndEndsOnItsResult()
        {
            Open("MapScene");
            Max("自动补充", "炸锅加速");
            Do("wait 4");
            Do("click 工坊按钮");
            Assert.True(Find("工坊面板").activeSelf);
            Do("click 开始工坊");
            Assert.Equal(WorkShopScene.Name, Do("scene"));

            WaitForOptions();
            // The first guest is a workshop prefab, as its name prefix shows.
            Assert.StartsWith("WS_顾客预制体_", Players.GuestList[0].name);
            Assert.Equal("自动补货 Lv1", Find("升级选项_自动补货/说明").GetComponent<UnityEngine.UI.Text>().text);
            Do("click 升级选项_自动补货");
            Assert.Equal(1, Level("自动补货"));
            // Picking resumes time. About 1.5 s later the restock has refilled the drink machine.
            Assert.Equal(1f, Time.timeScale);
            Do("wait 1.5");
            Assert.Equal(1, Get<EventUnit_Inventory>("饮料机").Cmd_ReturnCount("饮料"));

            // Up to 200 one-second waits, clicking the first option whenever one is shown, until
            // the result screen appears.
            for (int i = 0; i < 200 && Find("结算界面(Clone)") == null; i++)
            {
                if (Options.childCount > 0) Do("click " + Options.GetChild(0).name);
                Do("wait 1");
            }
            Do("wait 8");
            Assert.True(Find("选关按钮").activeSelf);
            Do("click 选关按钮");
            Assert.Equal("MapScene", Do("scene"));
            // Back on the map, the workshop levels have been reset to 0.
            Assert.Equal(0, Level("自动补货"));
            Assert.Equal(0, Level("自动按压"));
        }

        [Theory]
        [InlineData("小费工坊", "小费结算界面(Clone)")]
        [InlineData("无尽工坊", "无尽结算界面(Clone)")]
        public void TheTipAndInfinityWorkshopRunsEndOnTheirResults(string start, string result)
        {
            Open("MapScene");
            Do("wait 4");
            Do("click 工坊按钮");
            Do("click " + start);
            // Set right after the start click so the run can end without picks, within 100 s.
            Get<WorkShop_Manager>("关卡管理").SelectionTime = float.MaxValue;
            for (int i = 0; i < 100 && Find(result) == null; i++) Do("wait 1");
            Assert.NotNull(Find(result));
        }

        [Fact]
        public void APickRaisesItsHelpersLevel()
        {
            Open(WorkShopScene.Name);
            Max("自动补货", "自动按压", "自动补充");
            var fryer = Get<Lvup_AutoChangeSpeedUp_SeaGod_Deepfrid_WS>("深海炸锅");
            // The fryer helper is inactive until its option is picked. A pick gives SkillLv 1 and
            // leaves Skill2Lv at 0.
            Assert.False(fryer.Active);
            WaitForOptions();
            Do("click 升级选项_炸锅加速");
            Assert.True(fryer.Active);
            Assert.Equal(1, fryer.SkillLv);
            Assert.Equal(0, fryer.Skill2Lv);
        }

        [Fact]
        public void BarnacleBoyFindsHisPartnerByTheirSharedNumberAndLeavesWithHim()
        {
            var boy = Guest(SpecialGuests.BarnacleBoy);
            // The partner is found by the fourth '_'-separated part (index 3) of the boy's name.
            var mermaid = Find("WS_顾客预制体_美人鱼战士(Clone)_" + boy.name.Split('_')[3]).GetComponent<GuestAction>();
            Serve(boy);
            // Allows up to 4 s for the boy to reach phase 2, then one more tick before the mermaid
            // is checked.
            for (int i = 0; i < 40 && boy.GuestPhase != 2; i++) Do("wait 0.1");
            Do("wait 0.1");
            Assert.Equal(2, mermaid.GuestPhase);
        }

        [Fact]
        public void TheWorkshopCookerHandsOutIceCreams()
        {
            var cooker = Guest(SpecialGuests.Cooker);
            int dishes = cooker.GuestOrder.Info.Count;
            Serve(cooker);
            Do("wait 0.1");
            Assert.Equal("技能1", Spine(cooker));
            // Serving the cooker adds one ice cream more than the number of dishes in its order.
            Assert.Equal(dishes + 1, SandyItemManager.Instance.Cmd_ReturnCount("冰淇淋"));
        }
    }
}
