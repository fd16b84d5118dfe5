/*
 * Plays the normal mode scene, MainScene_Normal, and checks one rule per test: a guest's order and
 * patience, making and serving a dish, waste, coin pickup, animations and speech, the end-of-level
 * payout, combos, tip text, the calendar and tip mode. The constructor opens the scene, and xUnit
 * builds a new instance for each test, so each test starts from a freshly opened scene. Tests act
 * through the inherited scripted input and guest helpers. They read state from Quest, Finish, Data
 * and the singleton managers.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class NormalLevelTests : LevelTest
    {
        public NormalLevelTests() => Open("MainScene_Normal");

        [Fact]
        public void AGuestWalksInOrdersWaitsAndLeavesWhenPatienceRunsOut()
        {
            var guest = Head();
            Assert.True(guest.TopLineActive);
            Assert.True(guest.GuestOrder.Info.Count > 0);
            // The order bubble must read each order's word, in list order, joined by single
            // spaces.
            Assert.Equal(string.Join(" ", guest.GuestOrder.Info.Select(o => o.Cmd_ReturnOrderWord())), guest.GetComponentInChildren<GuestAction_UI_Order>().Order_Show.text);
            Do("wait 3");
            Assert.True(guest.GetComponentInChildren<GuestAction_UI_Timer>().KeepTime_Show.fillAmount > 0);
            Do($"wait {guest.KeepTime}");
            // A guest that has left may already be destroyed. Unity's overloaded == makes a
            // destroyed object compare equal to null, so either outcome passes.
            Assert.True(guest == null || guest.GuestPhase == 2);
            Assert.True(Finish.NotClearCount >= 1);
        }

        [Fact]
        public void ADishMadeAtTheStationsIsServedAndAThrownDishIsWaste()
        {
            var guest = Head();
            int dishes = guest.GuestOrder.Info.Count;
            string place = MakeDish(guest.GuestOrder.Info[0]);
            Do($"drag {place} 队伍{guest.StayPoint}");
            // Handing one dish to the guest's line 队伍{StayPoint} removes exactly one entry from
            // the order and sets a pay value above zero.
            Assert.Equal(dishes - 1, guest.GuestOrder.Info.Count);
            Assert.True(guest.PayValue > 0);

            Do("click 饮料按钮");
            Do("wait 1.1");
            Do("click 装杯按钮");
            Do("drag 饮料货架_0/饮料(Clone) 垃圾桶");
            Do("wait 0.1");
            Assert.Equal(1, Finish.WasteCount);
        }

        [Fact]
        public void ACompleteOrderPaysCoinsThatAreCollectedByHover()
        {
            var guest = ServeHead();
            int pay = guest.PayValue;
            Assert.True(guest.OrderComplete);
            Assert.True(Find("货币网格").transform.childCount > 0);
            CollectCoins();
            Assert.Equal(pay, Quest.QuestIncome_Now);
            Assert.Equal(pay.ToString(), Get<Text>("本关收入").text);
        }

        [Fact]
        public void APlainGuestWalksWaitsAndLeavesOnItsAnimationsAndSpeaks()
        {
            while (Find("顾客网格").transform.childCount == 0) Do("wait 0.1");
            // One more step after the first guest appears, so its walk animation and skin are set
            // before they are read.
            Do("wait 0.1");
            var grid = Find("顾客网格").transform;
            Assert.Equal("通用_走动", Spine(grid));
            Assert.Equal("客人/普通", grid.GetComponentInChildren<SkeletonGraphic>().Skeleton.Skin.Name);

            var guest = Head();
            Do("wait 0.1");
            Assert.Equal("通用_待机", Spine(guest));
            Assert.Equal("顾客_点单", GlobalInventory.Instance.SpeakEffectPlayer.LastPlayed.name);

            Serve(guest);
            Do("wait 0.1");
            Assert.Equal("通用_走动", Spine(guest));
            Assert.Equal("顾客_满意", GlobalInventory.Instance.SpeakEffectPlayer.LastPlayed.name);
        }

        [Fact]
        public void TheLevelEndsAndTheResultLeadsToTheNextLevel()
        {
            // 30 is the one-star target, the same 30/60/90 targets QuestSceneTests reads for level
            // 1.
            while (Quest.QuestIncome_Now < 30)
            {
                ServeHead();
                CollectCoins();
            }
            int income = Quest.QuestIncome_Now;
            for (int i = 0; i < 150 && Find("结算界面(Clone)") == null; i++) Do("wait 1");
            Assert.False(Quest.QuestStart);
            // A finished level leaves the game paused at a time scale of 0; moving on to the next
            // level must set it back to 1.
            Assert.Equal(0f, Time.timeScale);
            Do("wait 12");
            // Worked example: income 45 gives a cost of ceil(45 × 0.31) = ceil(13.95) = 14 and one
            // star, so the panel and Data.Coin must read (45 − 14) × 1 = 31, and the saved score
            // is 2.
            int cost = Mathf.CeilToInt(income * 0.31f);
            int stars = income >= 90 ? 3 : income >= 60 ? 2 : income >= 30 ? 1 : 0;
            Assert.True(stars > 0);
            Assert.Equal(stars * 2, Data.SelectScoreInfo.Score);
            Assert.True(Find("星星1").activeSelf);
            Assert.Equal(((income - cost) * stars).ToString(), Get<Text>("结算界面(Clone)/数值").text);
            Assert.Equal((income - cost) * stars, Data.Coin);
            // The result is also written to disk as SaveDir/Save/QuestData.json.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "Save", "QuestData.json")));

            Do("click 下一关按钮");
            Do("wait 0.5");
            Assert.Equal("MainScene_Normal", Do("scene"));
            // The next level after level 0 has a TrueQuestNum of 1.
            Assert.Equal(1, Data.SelectQuestData.TrueQuestNum);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ACompleteOrderCountsACombo()
        {
            ServeHead();
            Assert.Equal(1, ComboManager.Instance.NowCombeCount);
            Assert.True(Find("连击图标").activeSelf);
            Assert.NotNull(Find("动画网格/点赞(Clone)"));
            // The combo is back to 0 after 3.1 more, so a single serve does not keep it alive that
            // long.
            Do("wait 3.1");
            Assert.Equal(0, ComboManager.Instance.NowCombeCount);
        }

        [Fact]
        public void ATipTextShowsForAWhile()
        {
            TipManager.Instance.Cmd_TipActive("已满级。");
            Do("wait 0.1");
            Assert.True(Find("提示文字").activeSelf);
            Assert.Equal("已满级。", Get<Text>("提示文字").text);
            Do("wait 1.5");
            Assert.False(Find("提示文字").activeSelf);
        }

        [Fact]
        public void TheDayIsShown()
        {
            Assert.Equal("第1天", Get<Text>("日历").text);
        }

        [Fact]
        public void InTipModeAGuestShowsTheTipIconWhilePatient()
        {
            // TipMode is switched on after the scene has opened. After 0.6 of the head guest's
            // KeepTime has passed, GiveTip is false and 小费图标 is hidden.
            Quest.TipMode = true;
            var guest = Head();
            Assert.True(guest.transform.Find("小费图标").gameObject.activeSelf);
            Do($"wait {guest.KeepTime * 0.6f}");
            Assert.False(guest.GiveTip);
            Assert.False(guest.transform.Find("小费图标").gameObject.activeSelf);
        }
    }

}
