using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The thieves and pests of a normal level, from level 10 on: the worm
    /// comes 3 s after opening, the burger thief and the climbing thief as soon as a burger waits
    /// on the shelf after 5 s, the coin thief at 10 s and the jellyfish at 20 s; each comes again
    /// that long after it has gone, but the jellyfish, which never frees its place, comes once. They
    /// live in the customer area's coordinates, as the guests and coins do. The burger prefab gets
    /// the parts the thieves need (hide while carried, fly to the trash).
    /// </summary>
    static class Normal_Pests
    {
        public static void Build(PlayerDataManager players, GameObject area, EventUnit_SerializationAction burgerPack)
        {
            players.SPEvent_Grid = Make.Go("小偷与害虫", area);
            Burger(burgerPack.Product_Prefab);
            players.SPEventList = new List<SPEventInfo>
            {
                Event(13, Worm(), 3),
                Event(20, BurgerThief(), 5),
                Event(21, ClimbingThief(), 5),
                Event(22, CoinThief(), 10),
                Event(14, Jellyfish(), 20),
            };
        }

        static SPEventInfo Event(int type, GameObject prefab, float time) =>
            new SPEventInfo { Info = new GuestInfo { GuestType = type, Guest_Prefab = prefab }, UnlockQuest = 10, ActiveTime = time };

        /// <summary>The burger's art hides while a thief carries it; its touch zone is off while it is locked; it can fly to the trash.</summary>
        static void Burger(GameObject burger)
        {
            var art = Make.Image("汉堡图案", burger).gameObject;
            Make.Add<BurgerThief_UnitHide>(burger, h => { h.HideUnit = art; h.inventory = burger.GetComponent<EventUnit_Inventory>(); h.TouchZone = burger.GetComponent<Image>(); });
            Make.Add<BurgerThief_UnitMove>(burger, m => { m.MoveTime = 0.5f; m.CurrectSound = Make.Clip("汉堡扔进垃圾桶"); });
        }

        /// <summary>The burger thief: sits on a shelf burger, counts down, lifts it and runs right; a click while he runs squashes him.</summary>
        static GameObject BurgerThief()
        {
            var go = Make.Go("痞老板");
            var thief = go.AddComponent<BurgerThiefAction>();
            Thief(thief, "出现", "选定目标", "举起", "带着跑", "被拍扁");
            thief.EndPos = new Vector2(1100, 0);
            thief.MoveSpeed = 300;
            return Make.Prefab(go);
        }

        /// <summary>The climbing thief: appears over a shelf burger, waits, then climbs away with it; a click while he waits stops him.</summary>
        static GameObject ClimbingThief()
        {
            var go = Make.Go("痞老板_攀爬");
            var thief = go.AddComponent<BurgerThiefAction_2>();
            Thief(thief, "出现", "待机", "爬升");
            thief.P1_StartPos = new Vector2(0, 200);
            thief.P2_StayPos = new Vector2(0, 60);
            thief.P3_StartPos = new Vector2(0, 60);
            return Make.Prefab(go);
        }

        static void Thief(BurgerThiefAction thief, params string[] animations)
        {
            var go = thief.gameObject;
            go.AddComponent<Image>();
            go.AddComponent<Button>().onClick.AddListener(thief.Cmd_BurgerThiefAction);
            thief.GuestRect = go.GetComponent<RectTransform>();
            var art = Make.Go("痞老板_形象", go);
            thief.SpineUnit = art.GetComponent<RectTransform>();
            thief.CurrectSpine = Make.Spine(art, animations, "痞老板1", "痞老板2", "痞老板3");
            thief.CDBar_Unit = Make.Go("读条", go);
            thief.CDBar = Make.Image("读条进度", thief.CDBar_Unit);
            thief.BurgetGrid = Make.Go("痞老板_物品存储点", go);
            thief.HoldingTime = 3;
            thief.CurrectAudios_Begin = new List<AudioClip> { Make.Clip("痞老板_登场") };
            thief.CurrectAudios_End = new List<AudioClip> { Make.Clip("痞老板_被拍扁") };
        }

        /// <summary>The coin thief: runs right along the coin row and takes the uncollected coins within 80 of him.</summary>
        static GameObject CoinThief()
        {
            var go = Make.Go("小偷");
            go.AddComponent<Image>();
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1200, -150);
            Make.Add<ThiefAction>(go, t =>
            {
                t.GuestRect = go.GetComponent<RectTransform>();
                t.EndPos = new Vector2(1200, -150);
                t.MoveSpeed = 300;
                t.ThiefRange = new[] { Make.Place("小偷_范围左", go, -80, 0).gameObject, Make.Place("小偷_范围右", go, 80, 0).gameObject };
                t.CurrectAudio = new List<AudioClip> { Make.Clip("小偷_登场") };
            });
            return Make.Prefab(go);
        }

        /// <summary>The worm: crawls back and forth below the coin row; a click kills it for a coin.</summary>
        static GameObject Worm()
        {
            var go = Make.Go("蠕虫");
            var body = Make.Place("蠕虫_身体", go, -500, -280).gameObject;
            var worm = Make.Add<WormActicon>(go, w =>
            {
                w.MoveRange = new List<RectTransform> { Make.Place("蠕虫_左端", go, -500, -280), Make.Place("蠕虫_右端", go, 500, -280) };
                w.MoveSpeed = 150;
                w.WormRect = body.GetComponent<RectTransform>();
                w.CurrectSpine = Make.Spine(Make.Go("蠕虫_形象", body), new[] { "移动", "被打死" });
                w.Worm_Kill = Make.Clip("蠕虫_被打死");
            });
            body.AddComponent<Image>();
            body.AddComponent<Button>().onClick.AddListener(worm.Cmd_ButtonDown_Kill);
            return Make.Prefab(go);
        }

        /// <summary>The jellyfish: roams above the lines and, half the time, flies to a guest at the head of a line and stings it away; a click kills it.</summary>
        static GameObject Jellyfish()
        {
            var go = Make.Go("水母");
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-900, 450);
            var jelly = Make.Add<JellyFishActicon>(go, j =>
            {
                j.MoveRange = new List<Vector2> { new Vector2(-900, -50), new Vector2(900, 450) };
                j.MoveSpeed = 400;
                j.HurtPersent = 50;
                j.JellyfishRect = go.GetComponent<RectTransform>();
                j.CurrectSpine = Make.Spine(Make.Go("水母_形象", go), new[] { "移动", "蛰人" });
                j.Jellyfish_Kill = Make.Clip("水母_被打死");
            });
            go.AddComponent<Image>();
            go.AddComponent<Button>().onClick.AddListener(jelly.Cmd_ButtonDown_Kill);
            return Make.Prefab(go);
        }
    }
}
