// Stand-in for the engine's Resources (UnityEngine): assets loaded by path. The host puts the
// assets of the game's Resources folder here when it builds them, art left blank.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host side: the asset found at that path of the Resources folder.</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? asset as T : null;
    }
}
