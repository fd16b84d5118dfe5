/*
 * Checks the pests and thieves of level 10, which the constructor opens for every test: the burger
 * thief and the climbing thief that take shelf burgers, the coin thief, the jellyfish and the
 * worm. MakeBurger puts a burger on the shelf for the burger thieves to target. The climbing-thief
 * tests make a second burger after the first thief has appeared. WaitFor polls up to 300 steps of
 * 0.1 and returns the object or null. Tests then advance time by fixed waits and check where each
 * burger or coin ended up.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The thieves and pests, which come from level 10 on.</summary>
    public class PestTests : LevelTest
    {
        public PestTests() => OpenLevel(10);

        /// <summary>Makes a burger with the station buttons; it lands on the burger shelf.</summary>
        void MakeBurger()
        {
            Do("click 面包按钮");
            Do("click 肉饼冰箱");
            // The 4.5 wait lies between the fridge click and the grill click, and 0.3 more passes
            // before 打包按钮; the thief tests then find the burger under 汉堡货架_0.
            Do("wait 4.5");
            Do("click 烤肉台");
            Do("wait 0.3");
            Do("click 打包按钮");
        }

        /// <summary>Waits until an object of that name is there.</summary>
        GameObject WaitFor(string name)
        {
            // Returns null instead of failing when the object never shows. Tests that call
            // GetComponent on the result need the object to appear within the 300 steps.
            for (int i = 0; i < 300 && Find(name) == null; i++) Do("wait 0.1");
            return Find(name);
        }

        [Fact]
        public void TheBurgerThiefLiftsAShelfBurgerAndIsSquashedWhileRunning()
        {
            MakeBurger();
            var thief = WaitFor("痞老板(Clone)").GetComponent<BurgerThiefAction>();
            var burger = thief.CurrectBurger;
            // The carried burger is marked UnableUse while the thief holds it, and becomes usable
            // again once he is squashed.
            Assert.True(burger.GetComponent<EventUnit_Inventory>().UnableUse);
            Do("wait 5.5");
            Assert.Null(Find("痞老板_攀爬(Clone)"));
            Assert.Equal(3, thief.GuestPhase);
            // After 5.5 the thief is in phase 3 and holds the burger under 痞老板_物品存储点. With one
            // burger made, no climbing thief has come in that time.
            Assert.Equal("痞老板_物品存储点", burger.transform.parent.name);
            Do("click 痞老板(Clone)");
            Assert.Equal("被拍扁", thief.CurrectSpine.AnimationState.GetCurrent(0).Animation.Name);
            Assert.Equal("汉堡货架_0", burger.transform.parent.name);
            Assert.False(burger.GetComponent<EventUnit_Inventory>().UnableUse);
            Do("wait 1");
            Assert.Null(Find("痞老板(Clone)"));
        }

        [Fact]
        public void TheClimbingThiefIsStoppedDuringHisCountdown()
        {
            MakeBurger();
            WaitFor("痞老板(Clone)");
            MakeBurger();
            var thief = WaitFor("痞老板_攀爬(Clone)").GetComponent<BurgerThiefAction_2>();
            var burger = thief.CurrectBurger;
            Do("wait 1.5");
            // The climbing thief is still in phase 1 after 1.5, so the click lands during his
            // countdown and the burger goes back to a shelf.
            Assert.Equal(1, thief.GuestPhase);
            Do("click 痞老板_攀爬(Clone)");
            Assert.False(burger.GetComponent<EventUnit_Inventory>().UnableUse);
            Do("wait 1.1");
            Assert.Null(Find("痞老板_攀爬(Clone)"));
            Assert.NotNull(burger.GetComponentInParent<ShelvesManager>());
        }

        [Fact]
        public void TheCoinThiefTakesUncollectedCoinsInHisPath()
        {
            WaitFor("蠕虫_身体");
            Do("click 蠕虫_身体");
            // Clicking the worm leaves one uncollected coin in 货币网格 for the coin thief; after 6 it
            // is gone and has added nothing to income.
            Assert.Equal(1, Find("货币网格").transform.childCount);
            WaitFor("小偷(Clone)");
            Do("wait 6");
            Assert.Equal(0, Find("货币网格").transform.childCount);
            Assert.Equal(0, Quest.QuestIncome_Now);
        }

        [Fact]
        public void TheJellyfishStingsAHeadGuestAwayAndAClickKillsIt()
        {
            var jellyfish = WaitFor("水母(Clone)").GetComponent<JellyFishActicon>();
            // Waits up to 300 steps for the jellyfish to strike. GuestInfo then gives the head
            // guest it hit, who leaves in phase 2 with the order unfinished.
            for (int i = 0; i < 300 && !jellyfish.Hit; i++) Do("wait 0.1");
            var guest = jellyfish.GuestInfo;
            Assert.True(guest.TopLineActive);
            Do("wait 0.6");
            Assert.Equal(2, guest.GuestPhase);
            Assert.False(guest.OrderComplete);
            Do("click 水母(Clone)");
            Assert.Null(Find("水母(Clone)"));
        }

        [Fact]
        public void TheWormClickedDropsACoin()
        {
            WaitFor("蠕虫_身体");
            Do("click 蠕虫_身体");
            Assert.Equal("钞票1", Find("货币网格/Prefab/Coin/图案").GetComponent<Image>().sprite.name);
            Do("hover 货币网格/Prefab/Coin");
            // Hovering alone collects the worm's coin, which is worth 1.
            Assert.Equal(1, Quest.QuestIncome_Now);
            Do("wait 1.6");
            Assert.Null(Find("蠕虫(Clone)"));
        }

        [Fact]
        public void AnEscapedBurgerThiefTakesHisBurgerAndHalfTheIncome()
        {
            // Worked example: 40 income before the thief escapes with his burger leaves 20, half
            // of it.
            Quest.Cmd_GetIncome(40);
            MakeBurger();
            var burger = WaitFor("痞老板(Clone)").GetComponent<BurgerThiefAction>().CurrectBurger;
            Do("wait 10");
            Assert.Null(Find("痞老板(Clone)"));
            Assert.True(burger == null);
            Assert.Equal(20, Quest.QuestIncome_Now);
        }

        [Fact]
        public void ASquashedThiefsBurgerGoesToTheTrashWhenItsSlotIsTaken()
        {
            MakeBurger();
            var burger = WaitFor("痞老板(Clone)").GetComponent<BurgerThiefAction>().CurrectBurger;
            MakeBurger();
            Do("wait 0.6");
            Do("click 痞老板(Clone)");
            // The second burger takes the slot the first came from, so on the squash the first
            // burger goes to 动画网格 instead of 汉堡货架_0. It is destroyed within 0.6, and the shelf
            // keeps only the second burger.
            Assert.Equal("动画网格", burger.transform.parent.name);
            Do("wait 0.6");
            Assert.True(burger == null);
            Assert.Equal(1, Find("汉堡货架_0").transform.childCount);
        }

        [Fact]
        public void AnUnstoppedClimbingThiefClimbsAwayWithTheBurger()
        {
            MakeBurger();
            WaitFor("痞老板(Clone)");
            MakeBurger();
            var burger = WaitFor("痞老板_攀爬(Clone)").GetComponent<BurgerThiefAction_2>().CurrectBurger;
            Do("wait 5.5");
            Assert.Null(Find("痞老板_攀爬(Clone)"));
            Assert.True(burger == null);
        }

        [Fact]
        public void ASecondWormsCoinFromThePoolShows()
        {
            WaitFor("蠕虫_身体");
            Do("click 蠕虫_身体");
            Do("hover 货币网格/Prefab/Coin");
            Do("wait 2");
            WaitFor("蠕虫_身体");
            Do("click 蠕虫_身体");
            Do("wait 0.1");
            // The second worm's coin appears again under the same Prefab/Coin path and is
            // collected the same way, bringing income to 2.
            Assert.NotNull(Find("货币网格/Prefab/Coin"));
            Do("hover 货币网格/Prefab/Coin");
            Assert.Equal(2, Quest.QuestIncome_Now);
        }

        [Fact]
        public void NoPestComesInTheFirstLevel()
        {
            // Reopens at level 0 on top of the constructor's level 10; after 25 the 小偷与害虫 holder
            // must have no children.
            OpenLevel(0);
            Do("wait 25");
            Assert.Equal(0, Find("小偷与害虫").transform.childCount);
        }
    }
}
