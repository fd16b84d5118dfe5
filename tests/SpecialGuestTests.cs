/*
 * Checks each special guest's skill in the level that introduces it, one test per guest, plus a
 * dining-car candy test and the skill mark. Level opens the introduction level for a type through
 * OpenIntroduction and returns the head guest of that type. FillLines puts a guest in every line,
 * so skills that reach other lines have heads to act on. WaitUntil polls up to a time limit and
 * then asserts, and short fixed waits after it let a phase or animation change settle before it is
 * read. The checks read Spine animation names, guest phases, item counts and UI text.
 */
using System;
using System.Linq;
using Play;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Each special guest in the level that introduces it (GameData.Introductions), started as `--level N` does.</summary>
    public class SpecialGuestTests : LevelTest
    {
        /// <summary>Opens the level that lists only this special guest; it is the level's first guest.</summary>
        GuestAction Level(int type)
        {
            OpenIntroduction(type);
            return Head(type);
        }

        /// <summary>
        /// The introduction level for a type is LevelsPerMap plus the type's index in
        /// Introductions. A type missing from Introductions gives an index of −1, which opens level
        /// LevelsPerMap − 1.
        /// </summary>
        void OpenIntroduction(int type) => OpenLevel(GameData.LevelsPerMap + Array.IndexOf(GameData.Introductions, type));


        /// <summary>Brings guests in now, as the level's timer does, until every line holds one, so a skill that reaches other lines finds their heads.</summary>
        void FillLines()
        {
            while (Players.GuestLineList.Any(l => l.GuestList.Count == 0)) Assert.NotNull(Players.Cmd_CreatGuest());
        }

        void WaitUntil(Func<bool> done, float seconds = 60)
        {
            // Steps by 0.1 while counting time as a float, so a limit of 60 gives about 600 steps;
            // the final assertion fails the test if done never holds.
            for (float t = 0; t < seconds && !done(); t += 0.1f) Do("wait 0.1");
            Assert.True(done());
        }

        [Fact]
        public void TheAvengerJumpsToANeighbourLineAndPunchesItsHeadOut()
        {
            var avenger = Level(SpecialGuests.Avenger);
            // Four burgers and one more every 5 levels past his unlock: level 25, unlocked at 11.
            Assert.Equal(6, avenger.GuestOrder.Info.Count(o => o.OrderType == "汉堡"));
            // The avenger's starting line is kept so his jump can be detected. He must then be at
            // the head of his new line, and the guest behind him, GuestList[1], is the victim.
            int line = avenger.StayPoint;
            WaitUntil(() => avenger.StayPoint != line);
            var victim = Players.GuestLineList[avenger.StayPoint].GuestList[1];
            Assert.Same(avenger, Players.GuestLineList[avenger.StayPoint].GuestList[0]);
            Assert.Equal("拳击", Spine(avenger));
            Assert.Equal("场景_震动", Get<Animator>("关卡UI").CurrentState);
            // The victim counts as done within 2 if destroyed or in phase 2; the extra 0.1 comes
            // before HideOrder is read.
            WaitUntil(() => victim == null || victim.GuestPhase == 2, 2);
            Do("wait 0.1");
            Assert.True(victim == null || victim.HideOrder);
            Assert.True(Finish.NotClearCount >= 1);
        }

        [Fact]
        public void TheDoctorTurnsTheNeighboursOrdersIntoSalads()
        {
            var doctor = Level(SpecialGuests.Doctor);
            FillLines();
            // A deferred LINQ query, run again at each use, so it always reads the current heads
            // of the lines next to the doctor.
            var neighbours = Players.GuestLineList.Where(l => Math.Abs(l.LineCount - doctor.StayPoint) == 1);
            // a drink for a neighbour, so its order holds something the doctor turns into a salad
            neighbours.First().GuestList[0].GuestOrder.Info.Add(OrderManager.Instance.OtherOrderList[0].Cmd_Copy());
            WaitUntil(() => doctor.GetComponent<GuestAction_Doctor>().Active && neighbours.Any(l => l.GuestList.Count > 0));
            Assert.Equal("不健康2", Spine(doctor));
            Assert.True(doctor.SkillMode);
            var orders = neighbours.Where(l => l.GuestList.Count > 0).SelectMany(l => l.GuestList[0].GuestOrder.Info).ToList();
            Assert.Contains(orders, o => o.OrderType == "沙拉");
            // After the skill, every neighbour order must be a salad or a burger with at most two
            // OrderList entries.
            Assert.All(orders, o => Assert.True(o.OrderType == "沙拉" || o.OrderType == "汉堡" && o.OrderList.Count <= 2));
        }

        [Fact]
        public void TheSeaGodDoctorWantsSaladsAndMakesItsNeighboursWantThemToo()
        {
            var doctor = Level(SpecialGuests.Doctor_SeaGod);
            FillLines();
            Assert.All(doctor.GuestOrder.Info, o => Assert.Equal("沙拉", o.OrderType));
            WaitUntil(() => doctor.GetComponent<GuestAction_Doctor_SeaGod>().Active);
            // A list taken once here, holding only the neighbour lines that have a guest; each of
            // their heads must want only salads.
            var neighbours = Players.GuestLineList.Where(l => Math.Abs(l.LineCount - doctor.StayPoint) == 1 && l.GuestList.Count > 0).ToList();
            Assert.NotEmpty(neighbours);
            foreach (var line in neighbours)
                Assert.All(line.GuestList[0].GuestOrder.Info, o => Assert.Equal("沙拉", o.OrderType));
            // Counts salads over every guest in Players.GuestList; for example, three salads give
            // the task text 海神任务：沙拉×3.
            int salads = Players.GuestList.Sum(g => g.GetComponent<GuestAction>().GuestOrder.Info.Count(o => o.OrderType == "沙拉"));
            Assert.Equal("海神任务：沙拉×" + salads, Get<Text>("海神任务/任务").text);
            Serve(doctor);
            Assert.True(doctor.OrderComplete);
        }

        [Fact]
        public void ManRaysBasketBlocksTheBurgerTableUntilThrownAway()
        {
            var manRay = Level(SpecialGuests.ManRay);
            var table = Get<EventUnit_Inventory>("汉堡_操作台1");
            WaitUntil(() => Find("洗衣篮(Clone)") != null, 10);
            Do("wait 0.1");
            Assert.True(table.UnableUse);
            Assert.Equal("投掷", Spine(manRay));
            Do("click 面包按钮");
            // While the basket blocks it, the burger table takes no ingredients, so a bread click
            // adds nothing.
            Assert.Equal(0, table.Cmd_ReturnCount("面包"));
            Do("wait 0.5");
            Do("click 洗衣篮(Clone)");
            Assert.False(table.UnableUse);
            Assert.Equal("扔走", Get<Animator>("洗衣篮(Clone)").CurrentState);
            Do("wait 3.1");
            Assert.Null(Find("洗衣篮(Clone)"));
        }

        [Fact]
        public void ManRaysLaserTurnsAShelfBurgerToDustThatIsSweptAway()
        {
            OpenIntroduction(SpecialGuests.ManRay);
            // The burger is made before the man ray is looked up, so the laser has a shelf burger
            // to hit.
            string burger = MakeDish(new OrderInfo { OrderType = "汉堡", OrderList = { new Data_Trans { ID = "面包", Count = 1 }, new Data_Trans { ID = "肉饼", Count = 1 } } });
            var dish = Find(burger).GetComponent<EventUnit_Inventory>();
            var manRay = Head(SpecialGuests.ManRay);
            WaitUntil(() => Find("射线(Clone)") != null);
            Assert.Equal("镭射", Spine(manRay));
            Assert.True(dish.UnableUse);
            Do("wait 1.6");
            Assert.Null(Find(burger));
            Do("click 汉堡货架_0/灰尘(Clone)");
            Do("wait 0.1");
            Assert.Null(Find("灰尘(Clone)"));
        }

        [Fact]
        public void TheSeaGodAddsOrdersOrRefillsTheStations()
        {
            var god = Level(SpecialGuests.SeaGod);
            FillLines();
            var skill = god.GetComponent<GuestAction_SeaGod>();
            WaitUntil(() => skill.SkillReady);
            // The skill takes one of two forms: type 0 adds SeaGod-flagged orders to some guest,
            // and any other type puts bread on the burger table within 1.
            if (skill.SkillType == 0)
                Assert.Contains(Players.GuestList.Select(g => g.GetComponent<GuestAction>()), g => g.GuestOrder.Info.Any(o => o.SeaGod));
            else
            {
                Do("wait 1");
                Assert.True(Get<EventUnit_Inventory>("汉堡_操作台1").Cmd_ReturnCount("面包") > 0);
            }
        }

        [Fact]
        public void BarnacleBoyComesAndLeavesWithMermaidMan()
        {
            var boy = Level(SpecialGuests.BarnacleBoy);
            var mermaid = Find("顾客预制体_美人鱼战士(Clone)").GetComponent<GuestAction>();
            // Base patience of 25 scaled by 0.8, that is 20, compared to three decimal places.
            Assert.Equal(25 * 0.8f, boy.BaseKeepTime, 3);
            Serve(boy);
            Do("wait 0.1");
            // When served he enters phase 9 with his 好吃极了！！ animation, and once he leaves in phase
            // 2 the mermaid guest must be in phase 2 as well.
            Assert.Equal(9, boy.GuestPhase);
            Assert.Equal("好吃极了！！", Spine(boy));
            WaitUntil(() => boy.GuestPhase == 2, 3);
            Do("wait 0.1");
            Assert.Equal(2, mermaid.GuestPhase);
        }

        [Fact]
        public void TheAdventurerHandsOverTheConchWhichServesAHeadGuest()
        {
            var adventurer = Level(SpecialGuests.Adventurer);
            WaitUntil(() => adventurer.SkillMode);
            Do("wait 1.1");
            Assert.Equal("使用神奇海螺", Spine(adventurer));
            Serve(adventurer);
            Do("wait 0.1");
            Assert.Equal("神奇海螺交付", Spine(adventurer));
            // The hand-over leaves one conch in SandyItemManager, and the item text shows 神奇海螺1.
            Assert.Equal(1, SandyItemManager.Instance.Cmd_ReturnCount("神奇海螺"));
            Assert.Equal("神奇海螺1", Get<Text>("道具").text);

            var guest = Head();
            Do("click 使用神奇海螺");
            // Using the conch moves the next head guest through phases −3011 and −3012 and then
            // completes its order, which uses up the conch.
            Assert.Equal(-3011, guest.GuestPhase);
            WaitUntil(() => guest.GuestPhase == -3012, 5);
            Do("wait 0.02");
            Assert.Equal("通用_吃冰", Spine(guest));
            WaitUntil(() => guest.OrderComplete, 5);
            Assert.Equal(0, SandyItemManager.Instance.Cmd_ReturnCount("神奇海螺"));
            Assert.True(guest.PayValue > 0);
        }

        [Fact]
        public void TheCookerHandsOutIceCreamsThatRefillPatience()
        {
            var cooker = Level(SpecialGuests.Cooker);
            int dishes = cooker.GuestOrder.Info.Count;
            Serve(cooker);
            Do("wait 0.1");
            Assert.Equal(20, cooker.GuestPhase);
            Assert.Equal("技能1", Spine(cooker));
            // One ice cream per dish plus one: a three-dish order gives 4.
            Assert.Equal(dishes + 1, SandyItemManager.Instance.Cmd_ReturnCount("冰淇淋"));
            WaitUntil(() => cooker == null || cooker.GuestPhase == 2, 3);

            var guest = Head(0);
            // The wait lets the head guest's patience timer run before the ice cream resets it
            // below 0.5. The guest passes through phase 3002 back to phase 1, and the stock drops
            // by one.
            Do("wait 2");
            Do("click 使用冰淇淋");
            Assert.Equal(3002, guest.GuestPhase);
            WaitUntil(() => guest.GuestPhase == 1, 3);
            Assert.True(guest.Timer < 0.5f);
            Assert.Equal(dishes, SandyItemManager.Instance.Cmd_ReturnCount("冰淇淋"));
        }

        [Fact]
        public void ChocoPaysWithItsSpecialCoin()
        {
            var choco = Level(SpecialGuests.Choco);
            Serve(choco);
            Do("wait 0.1");
            // The first coin in 货币网格 is Choco's. Its value equals his pay, and collecting it
            // credits that pay in full.
            var coin = Find("货币网格").transform.GetChild(0).GetComponent<GuestAction_UI_Coin>();
            Assert.StartsWith("巧克力币", coin.name);
            Assert.True(coin.SpecialCoin);
            Assert.Equal(choco.PayValue, coin.CoinValue);
            CollectCoins();
            Assert.Equal(choco.PayValue, Quest.QuestIncome_Now);
        }

        [Fact]
        public void PatrickStarWearsHisSkinAndShowsHowHeWillPay()
        {
            var patrick = Level(SpecialGuests.PatrickStar);
            var spine = patrick.GetComponentInChildren<SkeletonGraphic>();
            Assert.Equal("客人/海盗", spine.Skeleton.Skin.Name);
            Assert.Equal(20, patrick.Base_ExtraTip);
            var icon = patrick.transform.Find("付款图标").GetComponent<Image>();
            Assert.True(icon.enabled);
            // PaySelection indexes the four payment sprites; for example, 2 gives 付款_金币.
            Assert.Equal("付款_" + new[] { "钞票", "贝壳", "金币", "钻石" }[patrick.PaySelection], icon.sprite.name);
            Assert.Equal("派大星_点单", GlobalInventory.Instance.SpeakEffectPlayer.LastPlayed.name);
            // The expected income is the pay plus the extra tip of 20. The diamond count is 1 only
            // when PaySelection is 3, the 钻石 entry.
            int pay = Serve(patrick).PayValue + 20;
            CollectCoins();
            Assert.Equal(pay, Quest.QuestIncome_Now);
            Assert.Equal(patrick.PaySelection == 3 ? 1 : 0, ExtraAction_PatrickStar.DiamondCount);
        }

        [Fact]
        public void MisPuffInflatesWhenHerPatienceRunsOutAndIsBlownAway()
        {
            var puff = Level(SpecialGuests.MisPuff);
            WaitUntil(() => puff.SkillMode);
            Assert.Equal("待机过半", Spine(puff));
            // Phase 5 is checked through the 膨胀 animation and the 泡芙膨胀 skin; phase 2 within 2 more
            // is checked through 吹飞.
            WaitUntil(() => puff.GuestPhase == 5);
            Do("wait 0.1");
            Assert.Equal("膨胀", Spine(puff));
            Assert.Equal("泡芙膨胀", puff.GetComponentInChildren<SkeletonGraphic>().Skeleton.Skin.Name);
            WaitUntil(() => puff.GuestPhase == 2, 2);
            Do("wait 0.1");
            Assert.Equal("吹飞", Spine(puff));
        }

        [Fact]
        public void PumpkinAsksForCandyAndTheInspectorIsSatisfied()
        {
            var pumpkin = Serve(Level(SpecialGuests.Pumpkin));
            Do("wait 0.1");
            Assert.Equal("要糖", Spine(pumpkin));
            // A second Level call opens the inspector's level within the same test.
            var inspector = Serve(Level(SpecialGuests.HealthInspector));
            Do("wait 0.1");
            Assert.Equal("满足！", Spine(inspector));
        }

        [Fact]
        public void InTheDiningCarAGuestServedInTimeBringsACandy()
        {
            Open("DiningCarScene");
            int before = LootManager.Instance.CandyCount;
            GuestAction guest = null;
            // Picks the first line head in phase 1 that has a candy, assigning it inside the
            // predicate, so the wait ends with guest already set.
            WaitUntil(() => (guest = Players.GuestLineList.Select(l => l.GuestList.FirstOrDefault()).FirstOrDefault(g => g != null && g.GuestPhase == 1 && g.GetComponent<GuestAction_DiningCar_Candy>().HaveCandy)) != null);
            Assert.True(guest.transform.Find("糖果图标").gameObject.activeSelf);
            Serve(guest);
            Do("wait 0.1");
            Assert.Equal(before + 1, LootManager.Instance.CandyCount);
            Assert.Equal("糖果" + (before + 1), Get<Text>("顶部信息/糖果").text);
        }

        [Fact]
        public void ASpecialGuestInItsSkillShowsTheSkillMark()
        {
            var adventurer = Level(SpecialGuests.Adventurer);
            // The mark stays hidden until the skill starts.
            Assert.False(adventurer.transform.Find("技能标志").gameObject.activeSelf);
            WaitUntil(() => adventurer.SkillMode);
            Do("wait 0.1");
            Assert.True(adventurer.transform.Find("技能标志").gameObject.activeSelf);
        }
    }
}
