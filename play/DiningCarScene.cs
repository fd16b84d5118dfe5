using System.Collections.Generic;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// The dining-car level: the normal level with the candy parts. Every guest may carry a candy
    /// (GuestAction_DiningCar_Candy, which acts only in a scene whose name contains "DiningCarScene");
    /// served in time, it brings the candy to "糖果入库位置", where DiningCar_CandyStorage stores it.
    /// </summary>
    static class DiningCarScene
    {
        public static void Build()
        {
            MainScene_Normal.Build();
            var managers = Host.Find("关卡管理");
            var hud = Host.Find("顶部信息");
            Make.Go("糖果入库位置", Host.Find("顾客区"));
            Make.Add<DiningCar_CandyStorage>(managers, c =>
            {
                c.CandyAbleEvent = new PremiseEventInfo { PremiseEventID = "糖果可入库" };
                c.CandyInEvent = new PremiseEventInfo { PremiseEventID = "糖果入库" };
                c.Candy_Show = Make.Text("糖果", hud);
                c.StoreSoundEffect = Make.Clip("糖果入库");
            });
            foreach (var info in managers.GetComponent<PlayerDataManager>().GuestInfoList)
            {
                var guest = info.Guest_Prefab;
                var icon = Make.Image("糖果图标", guest, false).gameObject;
                Make.Add<GuestAction_DiningCar_Candy>(guest, c =>
                {
                    c.GuestTimer = guest.GetComponentInChildren<GuestAction_UI_Timer>(true);
                    c.CandyIcon = icon;
                    c.RangePos = new List<Vector2> { new Vector2(-60, 120), new Vector2(60, 180) };
                    c.CandyAbleEvent = new PremiseEventInfo { PremiseEventID = "糖果可入库" };
                    c.CandyInEvent = new PremiseEventInfo { PremiseEventID = "糖果入库" };
                    c.TargetTimeRate = 0.5f;
                });
            }
        }
    }
}
