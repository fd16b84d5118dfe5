/*
 * Each test opens the normal main scene with chosen upgrade levels, drives it with Do commands
 * (wait, click, press, release) and then checks inventories, grill speeds, guest state or coins.
 * Play writes the levels between two Opens of the scene, so the second load starts with them in
 * place. Grill and Count are shortcuts for looking up scene components by object name. Several
 * tests poll in short waits until a state appears, and they assert only after that.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UpgradeTests : LevelTest
    {
        static EventUnit_AutoChange Grill(string name) => Get<EventUnit_AutoChange>(name);
        static int Count(string inventory, string item) => Get<EventUnit_Inventory>(inventory).Cmd_ReturnCount(item);

        /// <summary>Opens the level with these upgrade levels bought (the rest at 0).</summary>
        void Play(params (string id, int lv)[] levels)
        {
            Open("MainScene_Normal");
            // Only the listed ids are written, and the scene is opened again after the loop so
            // that its start-up sees these levels.
            foreach (var (id, lv) in levels) Data.Cmd_ReturnCurrectLvUpInfo(id).NowLv = lv;
            Open("MainScene_Normal");
        }

        /// <summary>
        /// Adds up CoinValue over every coin under 货币网格, so the total can be compared with a
        /// guest's PayValue.
        /// </summary>
        static int CoinsOnTheFloor() => Find("货币网格").GetComponentsInChildren<GuestAction_UI_Coin>().Sum(c => c.CoinValue);

        [Fact]
        public void AutoRestockRefillsTheDrinkMachine()
        {
            Play(("自动补货", 1));
            Do("wait 1.5");
            // After 1.5 s at level 1, the drink machine holds exactly one 饮料.
            Assert.Equal(1, Count("饮料机", "饮料"));
        }

        [Fact]
        public void AutoPressCupsTheDrink()
        {
            Play(("自动按压", 1));
            Do("click 饮料按钮");
            Do("wait 2.1");
            // The cupped drink has reached the shelf, and the machine's count is back to zero.
            Assert.NotNull(Find("饮料货架_0/饮料(Clone)"));
            Assert.Equal(0, Count("饮料机", "饮料"));
        }

        [Fact]
        public void TheReplenishersFeedTheGrills()
        {
            Play(("自动补充", 1), ("海神补充", 1));
            Do("wait 2.3");
            // State 1 in the first AutoChangeList entry means each grill has been fed on its own
            // within 2.3 s.
            Assert.Equal(1, Grill("烤肉台").AutoChangeList[0].State);
            Assert.Equal(1, Grill("海神烤肉台").AutoChangeList[0].State);
        }

        [Fact]
        public void HoldingTheGrillCooksFaster()
        {
            Play(("烤肉加速", 1));
            Do("click 肉饼冰箱");
            Do("press 烤肉台");
            Do("wait 0.5");
            // While held at level 1, the speed is doubled from 1 to 2. The next assertion shows
            // the spatula in its pressed sprite.
            Assert.Equal(2f, Grill("烤肉台").ChangeSpeed);
            Assert.Equal("锅铲_按压", Get<UnityEngine.UI.Image>("锅铲").sprite.name);
            Do("release 烤肉台");
            // Releasing restores the base speed of 1 at once, without any wait.
            Assert.Equal(1f, Grill("烤肉台").ChangeSpeed);
        }

        [Fact]
        public void TheSnailCalmsAWaitingGuest()
        {
            Play(("小蜗", 1));
            Assert.True(Find("小蜗").activeSelf);
            Head();
            var snail = Get<LvUp_Snail>("小蜗");
            // Polls at most 100 times at 0.2 s, about 20 s in all, until the snail's skill fires.
            for (int i = 0; i < 100 && !snail.MeowActive; i++) Do("wait 0.2");
            Assert.Equal("小蜗技能2", snail.CurrectSpine.AnimationState.GetCurrent(0).Animation.Name);
            // At least one non-empty line must have its first guest's patience bar playing 耐心条_震动.
            Assert.Contains(Players.GuestLineList.Where(l => l.GuestList.Count > 0), l => l.GuestList[0].GetComponentInChildren<GuestAction_UI_Timer>().BarAni.CurrentState == "耐心条_震动");
        }

        [Fact]
        public void AtTheSnailsTopLevelAnUnservedGuestStillRunsOutOfPatience()
        {
            Play(("小蜗", 3));
            var guest = Head();
            Do("wait 0.1");
            float patience = guest.KeepTime, waited = 0;
            // Waits in 0.5 s steps, up to three times the guest's KeepTime, and stops once the
            // guest is gone or has left phase 1.
            for (; waited < 3 * patience && guest != null && guest.GuestPhase == 1; waited += 0.5f) Do("wait 0.5");
            Assert.True(guest == null || guest.GuestPhase == 2);
            // Waiting longer than KeepTime shows that patience was stretched, while the previous
            // assertion shows that the guest still leaves.
            Assert.True(waited > patience);
        }

        [Fact]
        public void TheVacuumCollectsTheCoins()
        {
            Play(("吸尘器", 1));
            int pay = ServeHead().PayValue;
            Do("wait 7");
            // Seven seconds give the vacuum time to pick up the coins, which then appear as quest
            // income equal to the pay.
            Assert.Equal(pay, QuestEventManager.Instance.QuestIncome_Now);
        }

        [Fact]
        public void PeakTimesComeAndAPeakGuestDropsTheTip()
        {
            Play(("高峰时段", 3), ("高峰小费", 7));
            Assert.Equal(3, Players.TopTimeCount);
            while (!Players.TopTimeActive) Do("wait 0.5");
            int pay = ServeHead().PayValue;
            Do("wait 0.1");
            // During a peak at 高峰小费 level 7, the floor holds exactly 4 more coins than the pay.
            Assert.Equal(pay + 4, CoinsOnTheFloor());
        }

        [Fact]
        public void AtLevelZeroTheHelpersStayOff()
        {
            // With no levels written, each helper checked below should stay at its idle default.
            Play();
            Do("click 肉饼冰箱");
            Do("press 烤肉台");
            Do("wait 3");
            Assert.Equal(1f, Grill("烤肉台").ChangeSpeed);
            Assert.Equal(0, Count("饮料机", "饮料"));
            Assert.Equal(0, Grill("海神烤肉台").AutoChangeList[0].State);
            Assert.False(Find("小蜗").activeSelf);
            Assert.False(Find("吸尘器造型").activeSelf);
            Assert.Equal(0, Players.TopTimeCount);
        }

        [Fact]
        public void GrillLevelsPastTheFirstTuneItsBaseSpeeds()
        {
            Play(("烤肉加速", 3));
            Do("wait 0.1");
            // Level 3 changes the base speeds without any hold. Both values are compared to 3
            // decimal places.
            Assert.Equal(1.2f, Grill("烤肉台").ChangeSpeed, 3);
            Assert.Equal(0.9f, Grill("烤肉台").PunishSpeed, 3);
        }

        [Fact]
        public void TheSeaGodGrillDoublesItsHoldAtMaxLevel()
        {
            Play(("海神加速", 3));
            Do("click 海神肉饼冰箱");
            Do("press 海神烤肉台");
            Do("wait 0.5");
            // Worked: 1 + 0.5 + 0.75 = 2.25, and the hold doubles it to 4.5.
            Assert.Equal((1 + 0.5f + 3 * 0.25f) * 2, Grill("海神烤肉台").ChangeSpeed, 3);
        }

        [Fact]
        public void TheFryerFriesFasterFromItsSecondLevelWithoutAHold()
        {
            Play(("炸锅加速", 3));
            Do("wait 0.1");
            // The fryer is already at 1.4 before any press.
            Assert.Equal(1.4f, Grill("深海炸锅").ChangeSpeed, 3);
            Do("click 鱿鱼冰箱");
            Do("press 深海炸锅");
            Do("wait 0.5");
            // Worked: 1.4 + 0.5 + 0.75 = 2.65 while held, with no doubling.
            Assert.Equal(1.4f + 0.5f + 3 * 0.25f, Grill("深海炸锅").ChangeSpeed, 3);
        }

        [Fact]
        public void TheReplenisherWaitsWhileTheTableHasItsPatties()
        {
            Play(("自动补充", 1));
            Do("wait 6.5");
            Do("click 烤肉台");
            // Clicking the grill after 6.5 s moves its cooked patties, leaving 2 on 汉堡_操作台1.
            Assert.Equal(2, Count("汉堡_操作台1", "肉饼"));
            Do("wait 3");
            // After 3 more seconds the raw input is still empty, so the replenisher has held back
            // while the table has patties.
            Assert.Equal(0, Count("烤肉台_原料", "生肉饼"));
        }

        [Fact]
        public void AGuestServedOutsidePeakTimeDropsNoTip()
        {
            Play(("高峰小费", 7));
            int pay = ServeHead().PayValue;
            Do("wait 0.1");
            // Outside a peak, the floor holds exactly the pay with nothing added.
            Assert.Equal(pay, CoinsOnTheFloor());
        }

        [Fact]
        public void AtPeakTimeEachLineTakesMoreGuests()
        {
            Play(("高峰时段", 3), ("排队有序", 1));
            while (!Players.TopTimeActive) Do("wait 0.5");
            // Creates guests until Cmd_CreatGuest returns null, which fills every line.
            while (Players.Cmd_CreatGuest() != null) { }
            // Each line holds one guest more than MaxLineGuestCount.
            Assert.All(Players.GuestLineList, l => Assert.Equal(Players.MaxLineGuestCount + 1, l.GuestList.Count));
        }
    }
}
