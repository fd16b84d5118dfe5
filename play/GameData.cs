using System.Collections.Generic;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// The object that outlives every scene, with the game's data as its Inspector would hold it:
    /// two maps with two modes of 25 levels each (the first map's levels 5, 15, ... count likes and 8, 18, ... set a tip target) and the ice-cream shop's five levels (105 levels, level 0 the first), a handful of
    /// upgrades, the characters they train and the guest types. The special guests unlock one after
    /// another in the first map's levels 11-24 (the thieves and pests come from level 10); the second map's first levels (25, 26, ...) each list
    /// one special guest only (QuestData.GuestTypeList), who opens that level: see Introductions.
    /// </summary>
    public static class GameData
    {
        public const int Maps = 2, Modes = 2, LevelsPerMap = 25;
        /// <summary>The third area: the ice-cream shop, with a few levels of the first mode after the 100 others.</summary>
        public const int IceMap = 2, IceLevels = 5;

        /// <summary>Makes the kept object once; later scenes find it already there.</summary>
        public static void Ensure()
        {
            if (QuestData_Calculator.Instance != null) return;
            var go = new GameObject("游戏数据");
            Make.Add<QuestData_Calculator>(go, Fill);
            Make.Add<GC_RestartHelper>(new GameObject("重开助手"));
            Make.Add<LootManager>(new GameObject("战利品"), FillLoot);
        }

        /// <summary>The special guests in the order the levels bring them in; Introductions[i] opens level 25 + i.</summary>
        public static readonly int[] Introductions =
        {
            SpecialGuests.Avenger, SpecialGuests.Doctor, SpecialGuests.ManRay, SpecialGuests.SeaGod, SpecialGuests.BarnacleBoy,
            SpecialGuests.Adventurer, SpecialGuests.Cooker, SpecialGuests.Choco, SpecialGuests.PatrickStar, SpecialGuests.MisPuff,
            SpecialGuests.Pumpkin, SpecialGuests.HealthInspector, SpecialGuests.Doctor_SeaGod,
        };

        /// <summary>Chooses a level before a level scene opens (`--level N`), as picking its icon does.</summary>
        public static void SelectLevel(int trueQuestNum)
        {
            // Made as a scene load makes it: Awake (which loads the save) after the data is filled.
            PlayerLoop.Suspend();
            try { Ensure(); }
            finally { PlayerLoop.Resume(); }
            var data = QuestData_Calculator.Instance;
            data.SelectQuestData = data.AllQuestData.Find(q => q.TrueQuestNum == trueQuestNum);
            data.SelectScoreInfo = data.Cmd_FindCurrectScore(trueQuestNum);
        }

        static void Fill(QuestData_Calculator data)
        {
            data.NowPlayMap = -1;
            data.NowPlayQuest = -1;
            data.AllQuestData = new List<QuestData>();
            data.AllScoreInfo = new List<ScoreInfo>();
            int id = 0;
            for (int mode = 0; mode < Modes; mode++)
            {
                for (int map = 0; map < Maps; map++)
                    for (int n = 1; n <= LevelsPerMap; n++, id++)
                    {
                        data.AllQuestData.Add(new QuestData
                        {
                            MapMode = map,
                            PlayMode = mode,
                            TrueQuestNum = id,
                            QuestNum = n,
                            StarScore_1 = 30 + id * 5,
                            StarScore_2 = 60 + id * 10,
                            StarScore_3 = 90 + id * 15,
                            HPLimit = mode == 1,
                            LikeMode = map == 0 && n % 10 == 5,
                            TipValue = map == 0 && n % 10 == 8 ? 10 : 0,
                            Locked = n == LevelsPerMap && mode == 1,
                        });
                        data.AllScoreInfo.Add(new ScoreInfo { QuestNum = id });
                    }
                // The ice-cream shop's levels follow the second map's in the first mode.
                for (int n = 1; n <= IceLevels && mode == 0; n++, id++)
                {
                    data.AllQuestData.Add(new QuestData { MapMode = IceMap, TrueQuestNum = id, QuestNum = n, StarScore_1 = 30, StarScore_2 = 60, StarScore_3 = 90 });
                    data.AllScoreInfo.Add(new ScoreInfo { QuestNum = id });
                }
            }
            data.CharacterInfoList = new List<LvUpCharacterInfo>
            {
                new LvUpCharacterInfo { Type = "厨师" },
                new LvUpCharacterInfo { Type = "服务员" },
            };
            data.LvUpInfoList = new List<LvUpInfo>
            {
                Upgrade(0, "自动补货", "厨师", 0, 3, 100),
                Upgrade(1, "自动按压", "厨师", 0, 3, 120),
                Upgrade(2, "烤肉加速", "厨师", 0, 5, 80),
                Upgrade(3, "小蜗", "服务员", 1, 3, 200),
                Upgrade(4, "吸尘器", "服务员", 1, 3, 150),
                Upgrade(5, "高峰小费", "服务员", 1, 7, 100),
                Upgrade(6, "高峰时段", "服务员", 1, 3, 100),
                Upgrade(7, "排队有序", "服务员", 1, 3, 100),
                Upgrade(8, "自动补充", "厨师", 1, 3, 100),
                Upgrade(9, "海神补充", "厨师", 1, 3, 100),
                Upgrade(10, "海神加速", "厨师", 1, 3, 100),
                Upgrade(11, "炸锅加速", "厨师", 1, 5, 80),
            };
            data.AllGuestInfo = new List<GuestTypeInfo>
            {
                new GuestTypeInfo { GuestID = 0, UnlockQuest = 0 },
            };
            for (int i = 0; i < Introductions.Length; i++)
            {
                int unlock = 11 + i * 13 / (Introductions.Length - 1);
                data.AllGuestInfo.Add(new GuestTypeInfo { GuestID = Introductions[i], UnlockQuest = unlock });
                if (Introductions[i] == SpecialGuests.BarnacleBoy)
                    data.AllGuestInfo.Add(new GuestTypeInfo { GuestID = SpecialGuests.MermaidMan, UnlockQuest = unlock });
                data.AllQuestData[LevelsPerMap + i].GuestTypeList.Add(Introductions[i]);
            }
        }

        /// <summary>PatrickStar wears the pirate skin, whose skill (6) adds 10 per level to his pay.</summary>
        static void FillLoot(LootManager loot)
        {
            loot.GuestSkinList.Add(new GuestSkinInfo { GuestType = SpecialGuests.PatrickStar, GuestSkinID = "客人/海盗" });
            loot.SkinList.Add(new SkinInfo { CurrectCharacter = SpecialGuests.PatrickStar, SkinID = "客人/海盗", SkinSkillID = 6, Lv = 2 });
        }

        static LvUpInfo Upgrade(int idNum, string id, string type, int map, int maxLv, int cost) => new LvUpInfo
        {
            ID = id,
            IDNum = idNum,
            Type = type,
            UnlcokMap = map,
            MaxLv = maxLv,
            Cost_Base = cost,
            NameLvInfoList = new List<NameLvInfo>(),
        };
    }
}
