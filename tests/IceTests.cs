/*
 * Plays the ice-cream level through typed commands, as a player would, and checks its stations,
 * guests, coins, clock, day end and order growth. Each test starts on a freshly opened scene. The
 * helpers build on each other: Head polls until a guest waits at the front of a line, Tub finds or
 * flavours a tub, Build places the package, scoops and toppings for a guest's order, and Carry
 * drops the dessert on a target. Meet and ServeHead chain these so that tests can reach a given
 * kind of guest. Guest and quest state is read through the static singletons below.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class IceTests : GameTest
    {
        /// <summary>
        /// Runs after the base constructor has reset statics and made a new Host, so every test
        /// starts with the scene just opened.
        /// </summary>
        public IceTests() => Open("MainScene_Icecream");

        static IcePlayerDataManager Players => IcePlayerDataManager.Instance;
        static IceQuestEventManager Quest => IceQuestEventManager.Instance;
        /// <summary>
        /// Reads the count of the first item slot, which is the only slot these tests use for tubs,
        /// flavour stations and topping stations.
        /// </summary>
        static int Count(string station) => Get<EventUnit_Inventory>(station).ItemList[0].Count;
        /// <summary>
        /// The label lists what the dessert holds and is empty when it holds nothing. Tests compare
        /// it with exact strings.
        /// </summary>
        static string Content => Get<Text>("组装台冰淇淋/内容").text;

        /// <summary>The first guest (of that kind) waiting at the head of a line, after waiting for one.</summary>
        IceGuestAction Head(string kind = "")
        {
            // Polls up to 400 times at 0.5 s steps, about 200 s of game time, before failing.
            for (int i = 0; i < 400; i++)
            {
                // Only the first guest of each line counts, and it must be in phase 1, which is
                // the phase these tests treat as waiting to be served (0 is walking in, 2 is
                // leaving). The default empty kind matches any name, because StartsWith("") is
                // true.
                var guest = Players.GuestLineList.Select(l => l.GuestList.FirstOrDefault()).FirstOrDefault(g => g != null && g.GuestPhase == 1 && g.name.StartsWith(kind));
                if (guest != null) return guest;
                Do("wait 0.5");
            }
            throw new System.Exception("no guest came: " + kind);
        }

        /// <summary>Serves the guests at the heads of the lines until one of that kind waits at a head.</summary>
        IceGuestAction Meet(string kind)
        {
            // Each pass serves whatever guest is at a head, which frees that place for the next
            // guest. It gives up after 100 guests.
            for (int i = 0; i < 100; i++)
            {
                var head = Head();
                if (head.name.StartsWith(kind)) return head;
                Build(head);
                Carry(head.name);
            }
            throw new System.Exception("never met " + kind);
        }

        /// <summary>A tub with enough scoops of that flavour, flavouring a plain one by drag if none has it.</summary>
        int Tub(int favor, int need)
        {
            // Up to 20 passes. The for-iterator waits 1 s after every pass that found nothing,
            // which gives the machine time to refill tubs.
            for (int i = 0; i < 20; i++, Do("wait 1"))
            {
                // Prefers a tub that already has this flavour and enough scoops for every scoop of
                // it in the order.
                for (int n = 1; n <= 4; n++)
                    if (Get<EventUnit_Icecream_Pull>("冰淇淋台_" + n).NowFavor == favor && Count("冰淇淋台_" + n) >= need) return n;
                // Otherwise it takes a plain tub (NowFavor 0) with enough scoops and flavours it
                // by dragging from the matching flavour station. For example, favor 3 with tub 2
                // free drags 口味台_3 onto 冰淇淋台_2.
                for (int n = 1; n <= 4; n++)
                    if (Get<EventUnit_Icecream_Pull>("冰淇淋台_" + n).NowFavor == 0 && Count("冰淇淋台_" + n) >= need)
                    {
                        Do($"drag 口味台_{favor} 冰淇淋台_{n}");
                        return n;
                    }
            }
            throw new System.Exception("no tub for flavour " + favor);
        }

        /// <summary>Builds the guest's dessert as a player would: flavoured tubs, the package, then scoops and toppings by drag.</summary>
        void Build(IceGuestAction guest)
        {
            var order = guest.GuestIceOrder;
            // Maps each distinct flavour to a tub that holds at least as many scoops as the order
            // asks of it. For example, FavorCount [1, 1, 3] gives {1: Tub(1, 2), 3: Tub(3, 1)}.
            // Any waiting for refills happens here, before the package goes down.
            var tub = order.FavorCount.Distinct().ToDictionary(f => f, f => Tub(f, order.FavorCount.Count(x => x == f)));
            // The package must come before scoops or toppings, because the dessert refuses them
            // without one. PackageType 1 picks 甜筒架 and any other value picks 盒子架.
            Do(order.PackageType == 1 ? "click 甜筒架" : "click 盒子架");
            // Makes one drag per entry, so a flavour that repeats drags from the same tub each
            // time.
            foreach (int favor in order.FavorCount) Do($"drag 冰淇淋台_{tub[favor]} 组装台冰淇淋");
            foreach (var topping in order.IngredientsInfo)
                for (int i = 0; i < topping.Count; i++) Do($"drag 小料_{topping.ID.Substring(3)} 组装台冰淇淋");
        }

        /// <summary>Holds the dessert and drops it on a target.</summary>
        void Carry(string target)
        {
            // The click picks up the dessert before the drag drops it. Serving and binning both go
            // through this pair.
            Do("click 组装台冰淇淋");
            Do($"drag 组装台冰淇淋 {target}");
        }

        /// <summary>
        /// Waits for a head guest of the kind, builds and serves its order, and returns the guest
        /// so its pay can be checked.
        /// </summary>
        IceGuestAction ServeHead(string kind = "")
        {
            var guest = Head(kind);
            Build(guest);
            Carry(guest.name);
            return guest;
        }

        void CollectCoins()
        {
            // The short wait lets the coins of a just-served guest appear. The hovers collect each
            // one, and the last wait lets the collection land in the totals.
            Do("wait 0.1");
            foreach (Transform coin in Find("货币网格").transform) Do($"hover 货币网格/{coin.name}");
            Do("wait 0.3");
        }

        [Fact]
        public void TheMachineRefillsAnEmptiedTub()
        {
            // A package first, so that the tub's scoops are accepted.
            Do("click 甜筒架");
            // Four drags empty a full tub of four.
            for (int i = 0; i < 4; i++) Do("drag 冰淇淋台_1 组装台冰淇淋");
            Assert.Equal(0, Count("冰淇淋台_1"));
            Assert.False(Get<Image>("冰淇淋台_1/冰淇淋").enabled);
            // The refill is timed: at 1.1 s the tub is moving, 1 s later the machine is cleaning,
            // and 1.2 s after that the tub is back at 4 with its image shown.
            Do("wait 1.1");
            Assert.Equal("冰淇淋机_冰淇淋桶移动", Get<Animator>("冰淇淋机").CurrentState);
            Do("wait 1");
            Assert.Equal("冰淇淋机_清理", Get<Animator>("冰淇淋机").CurrentState);
            Do("wait 1.2");
            Assert.Equal(4, Count("冰淇淋台_1"));
            Assert.True(Get<Image>("冰淇淋台_1/冰淇淋").enabled);
        }

        [Fact]
        public void ATubIsFlavouredByDragOrByButtonOnceUntilEmptied()
        {
            // One tub is flavoured by drag and one by the station's button. The click on station
            // 3's button ends with tub 2 holding flavour 3.
            Do("drag 口味台_2 冰淇淋台_1");
            Do("click 口味台_3/加口味");
            // The flavour lands only after a short delay.
            Do("wait 0.6");
            var tub1 = Get<EventUnit_Icecream_Pull>("冰淇淋台_1");
            Assert.Equal(2, tub1.NowFavor);
            Assert.Equal(3, Get<EventUnit_Icecream_Pull>("冰淇淋台_2").NowFavor);
            // The colour is FavorColor at index favor − 1: flavour 2 uses index 1.
            Assert.Equal(tub1.FavorColor[1].ToString(), Get<Image>("冰淇淋台_1/冰淇淋").color.ToString());
            // Each flavouring takes one from the station's stock of 20, so 20 becomes 19.
            Assert.Equal(19, Count("口味台_2"));
            Assert.Equal(19, Count("口味台_3"));

            // A tub that already has a flavour refuses a second one, and the station keeps all 20.
            Do("drag 口味台_4 冰淇淋台_1");
            Assert.Equal(2, tub1.NowFavor);
            Assert.Equal(20, Count("口味台_4"));

            Do("click 盒子架");
            // Emptying all four scoops sets the tub back to plain (NowFavor 0).
            for (int i = 0; i < 4; i++) Do("drag 冰淇淋台_1 组装台冰淇淋");
            Do("wait 0.1");
            Assert.Equal(0, tub1.NowFavor);
        }

        [Fact]
        public void AScoopOrToppingNeedsAPackageFirstThenGoesIn()
        {
            // Without a package the topping is refused: the dessert stays empty, the cone rack
            // plays its shake state, and the topping stock stays at 8.
            Do("drag 小料_樱桃 组装台冰淇淋");
            Assert.Equal("", Content);
            Assert.Equal("通用_震动", Get<Animator>("甜筒架").CurrentState);
            Assert.Equal(8, Count("小料_樱桃"));

            Do("click 甜筒架");
            Assert.True(Get<Image>("组装台冰淇淋/甜筒").enabled);
            Do("drag 小料_樱桃 组装台冰淇淋");
            Do("drag 口味台_1 冰淇淋台_2");
            Do("wait 0.6");
            // The second scoop comes from the tub's own button, not a drag. It flies in the spoon
            // image, which shows at first and is hidden 0.2 s later.
            Do("click 冰淇淋台_2/挖球");
            Assert.True(Get<Image>("勺中冰淇淋").enabled);
            Do("wait 0.2");
            Assert.False(Get<Image>("勺中冰淇淋").enabled);
            Assert.Equal("冰淇淋樱桃1 冰淇淋球[1]1", Content);
            // Stock goes from 8 to 7, and the station shows one icon child per item left.
            Assert.Equal(7, Count("小料_樱桃"));
            Assert.Equal(7, Find("小料_樱桃/图标").transform.childCount);
            // The tub drops from 4 to 3.
            Assert.Equal(3, Count("冰淇淋台_2"));
        }

        [Fact]
        public void ADragFromAnEmptiedTubAddsNothingToTheDessertThatRefusedItBefore()
        {
            Do("click 甜筒架");
            // Three scoops, then the dessert is binned. The drag after 0.04 s finds no package and
            // is refused, so the tub keeps 1.
            for (int i = 0; i < 3; i++) Do("drag 冰淇淋台_1 组装台冰淇淋");
            Carry("垃圾桶");
            Do("wait 0.04");
            Do("drag 冰淇淋台_1 组装台冰淇淋");
            Do("click 甜筒架");
            // A new cone and a button scoop take the last scoop, leaving 0. The drag that follows
            // then adds nothing, and the content stays one scoop of flavour 0.
            Do("click 冰淇淋台_1/挖球");
            Do("wait 0.1");
            Assert.Equal(0, Count("冰淇淋台_1"));
            Do("drag 冰淇淋台_1 组装台冰淇淋");
            Assert.Equal(0, Count("冰淇淋台_1"));
            Assert.Equal("冰淇淋球[0]1", Content);
        }

        [Fact]
        public void TheRightDessertIsServedAWrongOneShakesAndTheBinEmptiesIt()
        {
            var guest = Head();
            // Deliberately the opposite package to the order's, so the dessert is wrong.
            Do(guest.GuestIceOrder.PackageType == 1 ? "click 盒子架" : "click 甜筒架");
            Do("drag 小料_星星 组装台冰淇淋");
            Carry(guest.name);
            // A wrong dessert shakes and stays on the bench with its content, and the guest's
            // order stays open.
            Assert.Equal("组装台冰淇淋_晃动", Get<Animator>("组装台冰淇淋").CurrentState);
            Assert.Equal("冰淇淋星星1", Content);
            Assert.False(guest.OrderComplete);

            // The bin empties the content, hides both package images and plays its sound.
            Carry("垃圾桶");
            Assert.Equal("", Content);
            Assert.False(Get<Image>("组装台冰淇淋/甜筒").enabled || Get<Image>("组装台冰淇淋/冰淇淋盒").enabled);
            Assert.Equal("倒进垃圾桶", GlobalInventory.Instance.SoundEffectPlayer.LastPlayed.name);

            // The same guest then gets the exact order. That completes it, clears the bench,
            // counts one sand order, and sends the guest into phase 2 after 0.1 s.
            Build(guest);
            Carry(guest.name);
            Assert.True(guest.OrderComplete);
            Assert.Equal("", Content);
            Assert.Equal("送出冰淇淋", GlobalInventory.Instance.SoundEffectPlayer.LastPlayed.name);
            Assert.Equal(1, IcePlayerSpeedManager.Instance.SandOrderCount);
            Do("wait 0.1");
            Assert.Equal(2, guest.GuestPhase);
        }

        [Fact]
        public void AGuestWalksInShowsItsOrderWaitsAndLeavesUnserved()
        {
            // Clicking the jellyfish removes it, as the jellyfish test shows, so it cannot send
            // guests away during the test.
            Do("click 水母");
            Do("wait 1.1");
            // At 1.1 s the first guest is still walking in (phase 0).
            var walking = Players.GuestList[0].GetComponent<IceGuestAction>();
            Assert.Equal(0, walking.GuestPhase);
            var guest = Head("普通顾客");
            Assert.Equal("待机", Spine(guest));
            Assert.True(guest.GetComponentInChildren<IceGuestAction_UI_Order>().OrderUnit.activeSelf);
            var order = guest.GuestIceOrder;
            // The bubble holds one icon per scoop plus one per topping unit, plus one more. For
            // example, 2 scoops and toppings of 1 and 2 give 2 + 3 + 1 = 6.
            int icons = order.FavorCount.Count + order.IngredientsInfo.Sum(t => t.Count) + 1;
            Assert.Equal(icons, Find(guest.name + "/订单/气泡/图标").transform.childCount);
            // The order type on GuestOrder is derived from PackageType through
            // Cmd_ReturnOrderType.
            Assert.Equal(EventUnit_IcecreamInventory_SandLogic.Cmd_ReturnOrderType(order.PackageType), guest.GuestOrder.Info[0].OrderType);

            Build(guest);
            // Building without serving already switches the bubble to its satisfied state.
            Assert.Equal("订单_满足需求", Get<Animator>(guest.name + "/订单/气泡").CurrentState);
            Do("wait 10");
            Assert.True(Get<Image>(guest.name + "/耐心条/耐心/进度").fillAmount > 0.2f);
            // Polls up to 50 s until the guest stops waiting, which here happens when Timer
            // reaches KeepTime.
            for (int i = 0; i < 100 && guest.GuestPhase == 1; i++) Do("wait 0.5");
            Assert.Equal(2, guest.GuestPhase);
            Assert.True(guest.Timer >= guest.KeepTime);
            Assert.False(guest.OrderComplete);
            // An unserved departure adds to NotClearCount.
            Assert.True(Get<QuestData_GameFinishInfo_Ice>("冰淇淋关卡管理").NotClearCount >= 1);
            Do("wait 0.1");
            Assert.Equal("失望移动", Spine(guest));
        }

        [Fact]
        public void CoinsAndMedalsAreCollectedByHover()
        {
            // Set to 100 so the served guest also drops a medal; the coin grid then holds two
            // children, the coin and the medal.
            Players.MedalRate_Package = 100;
            var guest = ServeHead("普通顾客");
            Do("wait 0.1");
            Assert.Equal(2, Find("货币网格").transform.childCount);
            // One coin carries the whole payment: PayValue plus TipValue.
            Assert.Equal(guest.PayValue + guest.TipValue, Get<IceGuestAction_UI_Coin>("金币(Clone)").CoinValue);
            CollectCoins();
            Assert.Equal(guest.PayValue + guest.TipValue, Quest.QuestIncome_Now);
            Assert.Equal(1, Quest.QuestIncome_Medal);
            Assert.Equal(Quest.QuestIncome_Now.ToString(), Get<Text>("收入").text);
            Assert.Equal("1", Get<Text>("勋章").text);
            Assert.Equal(0, Find("货币网格").transform.childCount);
        }

        [Fact]
        public void MrsPuffSwellsAndSendsTheNeighbouringLinesAway()
        {
            Do("click 水母");
            var puff = Meet("泡芙老师");
            // Waits just past half the guest's KeepTime, when this guest enters phase 5 and
            // swells.
            Do($"wait {puff.KeepTime / 2 + 0.1f}");
            Assert.Equal(5, puff.GuestPhase);
            Assert.Equal("膨胀", Spine(puff));
            Assert.Equal("泡芙西部膨胀", puff.GetComponentInChildren<SkeletonGraphic>().Skeleton.Skin.Name);
            var near = Players.GuestLineList.Where(l => System.Math.Abs(l.LineCount - puff.StayPoint) <= 1).SelectMany(l => l.GuestList).Where(g => g != puff && g.GuestPhase >= 1).ToList();
            Assert.NotEmpty(near);
            Do("wait 1.1");
            // A guest sent away may already be destroyed, so a null entry is accepted as gone.
            Assert.All(near, g => Assert.True(g == null || g.GuestPhase == 2));
            // After one more second she is back in phase 1 and plays her past-half idle animation.
            Do("wait 1");
            Assert.Equal(1, puff.GuestPhase);
            Assert.Equal("待机过半", Spine(puff));
        }

        [Fact]
        public void PatrickSearchesForWhatHePaysWith()
        {
            Do("click 水母");
            var patrick = Meet("派大星");
            Do("wait 0.1");
            Assert.Equal("通用_找东西", Spine(patrick));
            var pop = Get<Image>(patrick.name + "/付款气泡");
            Assert.True(pop.enabled);
            // PaySelection indexes the four sprite suffixes, so it must be 0 to 3.
            Assert.Equal("付款_" + new[] { "金币", "勋章", "金币和勋章", "空钱包" }[patrick.PaySelection], pop.sprite.name);
        }

        [Fact]
        public void SandyHandsHerPaymentOverBeforeLeaving()
        {
            Do("click 水母");
            var sandy = Meet("珊迪");
            Build(sandy);
            Carry(sandy.name);
            Do("wait 0.1");
            // The coin count right after serving is the baseline for the payment handed over in
            // phase 7.
            int coins = Find("货币网格").transform.childCount;
            Assert.Equal(7, sandy.GuestPhase);
            Assert.Equal("送东西", Spine(sandy));
            // After 1.5 s she has left (phase 2), and more coins lie in the grid than before.
            Do("wait 1.5");
            Assert.Equal(2, sandy.GuestPhase);
            Assert.True(Find("货币网格").transform.childCount > coins);
        }

        [Fact]
        public void TheJellyfishStingsAHeadGuestAwayUntilTapped()
        {
            var jelly = Get<JellyFishActicon_Ice>("水母");
            // Set to 100 so the sting happens on the first try.
            jelly.HurtPersent = 100;
            Head();
            // Polls every 20 ms, up to 20 s, until the jellyfish has hit.
            for (int i = 0; i < 1000 && !jelly.Hit; i++) Do("wait 0.02");
            var guest = jelly.GuestInfo;
            Assert.True(guest.TopLineActive);
            Do("wait 0.6");
            // The stung guest leaves unserved within 0.6 s.
            Assert.Equal(2, guest.GuestPhase);
            Assert.False(guest.OrderComplete);
            // A tap destroys the jellyfish and plays its sound.
            Do("click 水母");
            Do("wait 0.1");
            Assert.Null(Find("水母"));
            Assert.Equal("水母被捏死", GlobalInventory.Instance.SoundEffectPlayer.LastPlayed.name);
        }

        [Fact]
        public void TheClockCountsDownTheDayAndTheIncomeShows()
        {
            Assert.Equal("第1天", Get<Text>("日期").text);
            // After 10.5 s the clock label reads 01:50. After 111 more seconds the quest has
            // stopped and the label shows the closed text.
            Do("wait 10.5");
            Assert.Equal("01:50", Get<Text>("时间").text);
            Assert.Equal("0", Get<Text>("收入").text);
            Do("wait 111");
            Assert.False(Quest.QuestStart);
            Assert.Equal("已打烊", Get<Text>("时间").text);
        }

        [Fact]
        public void TheDayEndsOnItsResultWithTheCoinsSaved()
        {
            Do("click 水母");
            ServeHead();
            CollectCoins();
            int income = Quest.QuestIncome_Now;
            Assert.True(income > 0);
            // Polls up to 300 s for the result panel. When it appears the game is paused
            // (timeScale 0) and the upgrade panel is open.
            for (int i = 0; i < 300 && Find("冰淇淋结算界面(Clone)") == null; i++) Do("wait 1");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Find("升级界面").activeSelf);
            Do("wait 2.1");
            Assert.Equal(income.ToString(), Get<Text>("冰淇淋结算界面(Clone)/数值").text);
            Assert.True(Find("选关按钮").activeSelf);
            // The day's end writes the save file, whose CoinCount equals the income collected.
            var save = JsonUtility.FromJson<SaveData_Ice>(File.ReadAllText(Path.Combine(SaveDir, "Save", "LvUpData.json")));
            Assert.Equal(income, save.CoinCount);

            // Leaving for the map and reopening the level shows day 2 with the saved coins loaded.
            Do("click 选关按钮");
            Assert.Equal("MapScene", Do("scene"));
            Host.Open("MainScene_Icecream");
            Assert.Equal("第2天", Get<Text>("日期").text);
            Assert.Equal(income, LvUpData.Instance.CoinCount);
        }

        [Fact]
        public void AnOrderIsTakenOnlyWhenExactAndOnlyAtTheHeadOfTheLine()
        {
            Do("click 水母");
            var guest = Head();
            Build(guest);
            // An extra topping makes the dessert no longer exact, so the guest refuses it.
            Do("drag 小料_香蕉 组装台冰淇淋");
            Carry(guest.name);
            Assert.False(guest.OrderComplete);
            Carry("垃圾桶");

            IceGuestAction behind = null;
            // Polls up to 60 s for a waiting guest behind a head (Skip(1) skips each line's first
            // guest).
            for (int i = 0; i < 120 && behind == null; i++)
            {
                Do("wait 0.5");
                behind = Players.GuestLineList.SelectMany(l => l.GuestList.Skip(1)).FirstOrDefault(g => g.GuestPhase == 1);
            }
            Assert.NotNull(behind);
            // An exact dessert is still refused by a guest that is not at the head.
            Build(behind);
            Carry(behind.name);
            Assert.False(behind.OrderComplete);
        }

        [Fact]
        public void TheCupHoldsAtMostSixAndAnEmptyTubTakesNoPress()
        {
            Do("click 盒子架");
            // Eight drags, but the cup takes only six; the star stock falls from 8 to 2.
            for (int i = 0; i < 8; i++) Do("drag 小料_星星 组装台冰淇淋");
            Assert.Equal("冰淇淋星星6", Content);
            Assert.Equal(2, Count("小料_星星"));
            Carry("垃圾桶");

            Do("click 甜筒架");
            // Four drags empty tub 3, so the button press that follows finds nothing and the
            // content stays at four scoops.
            for (int i = 0; i < 4; i++) Do("drag 冰淇淋台_3 组装台冰淇淋");
            Do("click 冰淇淋台_3/挖球");
            Do("wait 0.2");
            Assert.Equal(0, Count("冰淇淋台_3"));
            Assert.Equal("冰淇淋球[0]4", Content);
        }

        [Fact]
        public void ServedOrdersGrowTheNextOrders()
        {
            // Starts at 2 and rises to 3 after three orders served, with 4 s between them.
            Assert.Equal(2, IcePlayerSpeedManager.Instance.currentIngredientCount);
            for (int i = 0; i < 3; i++)
            {
                ServeHead();
                Do("wait 4");
            }
            Assert.Equal(3, IcePlayerSpeedManager.Instance.currentIngredientCount);
        }
    }
}
