using System;
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
    /// <summary>The scenes the game loads by name, each built from the real classes as the scene file would hold them.</summary>
    public static class Scenes
    {
        public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
        {
            ["MapScene"] = MapScene.Build,
            ["QuestScene"] = QuestScene.Build, ["DataResetScene"] = DataResetScene.Build,
            ["MainScene_Normal"] = MainScene_Normal.Build,
            ["DiningCarScene"] = DiningCarScene.Build,
            [IceScene.Name] = IceScene.Build,
            ["MainScene_Infinity"] = MainScene_Normal.Build,
            [WorkShopScene.Name] = WorkShopScene.Build, [WorkShopScene.InfinityName] = WorkShopScene.Build,
        };

        public static void Build(string name)
        {
            if (All.TryGetValue(name, out var build)) build();
            else Debug.Log($"scene {name} exists only by name so far");
        }
    }
}
