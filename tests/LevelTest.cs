using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>What a player does in a level, by typed commands: wait for a guest, make its dishes, serve it, collect coins.</summary>
    public abstract class LevelTest : GameTest
    {
        protected static PlayerDataManager Players => PlayerDataManager.Instance;
        protected static QuestEventManager Quest => QuestEventManager.Instance;
        protected static QuestData_GameFinishInfo Finish => Get<QuestData_GameFinishInfo>("关卡管理");

        /// <summary>Opens a normal level as picking its icon does (`--level N`): that level chosen, then the level scene.</summary>
        protected void OpenLevel(int level)
        {
            GameData.SelectLevel(level);
            Open("MainScene_Normal");
        }

        /// <summary>The first guest (of the given type, if any) waiting at the head of a line, after waiting for one if needed.</summary>
        protected GuestAction Head(int type = -1)
        {
            for (int i = 0; i < 200; i++)
            {
                var line = Players.GuestLineList.FirstOrDefault(l => l.GuestList.Count > 0 && l.GuestList[0].GuestPhase == 1 && (type < 0 || l.GuestList[0].CurrectGuestInfo.GuestType == type));
                if (line != null) return line.GuestList[0];
                Do("wait 0.5");
            }
            throw new System.Exception("no guest came");
        }

        /// <summary>Makes one dish with the station buttons, as a player would; returns its place on the shelf.</summary>
        protected string MakeDish(OrderInfo dish)
        {
            if (dish.OrderType == "饮料")
            {
                Do("click 饮料按钮");
                Do("wait 1.1");
                Do("click 装杯按钮");
                return "饮料货架_0/饮料(Clone)";
            }
            if (dish.OrderType == "沙拉")
            {
                Do("click 沙拉按钮");
                Do("wait 0.3");
                Do("click 装盘按钮");
                return "沙拉货架_0/沙拉(Clone)";
            }
            int Count(string id) => dish.OrderList.Where(d => d.ID == id).Sum(d => d.Count);
            Do("click 面包按钮");
            for (int i = 0; i < Count("肉饼"); i++) { Do("wait 0.3"); Do("click 肉饼冰箱"); }
            Do("wait 4.5");
            Do("click 烤肉台");
            if (Count("芝士") > 0) Do("click 芝士按钮");
            Do("wait 0.3");
            if (Count("生菜") > 0) Do("click 生菜按钮");
            Do("wait 0.3");
            Do("click 打包按钮");
            return "汉堡货架_0/汉堡(Clone)";
        }

        /// <summary>Serves every dish of this guest's order.</summary>
        protected GuestAction Serve(GuestAction guest)
        {
            while (guest.GuestOrder.Info.Count > 0)
                Do($"drag {MakeDish(guest.GuestOrder.Info[0])} 队伍{guest.StayPoint}");
            return guest;
        }

        /// <summary>Serves every dish of the head guest's order; returns that guest.</summary>
        protected GuestAction ServeHead() => Serve(Head());

        /// <summary>Hovers the coins on the floor until none is left or the level has ended (the game paused).</summary>
        protected void CollectCoins()
        {
            Do("wait 0.1");
            while (Find("货币网格").transform.childCount > 0 && Time.timeScale > 0)
            {
                Do("hover " + Find("货币网格").transform.GetChild(0).name);
                Do("wait 0.3");
            }
        }
    }
}
