using System;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    /// <summary>What a scene file would hold, made in code: UI objects, art left blank.</summary>
    static class Make
    {
        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static GameObject Go(string name, GameObject parent, bool active = true) => Go(name, parent.transform, active);

        public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            var c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        public static Text Text(string name, GameObject parent, string text = "", bool active = true)
        {
            var t = Go(name, parent, active).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>An empty object at (x, y) in its parent: a point the code moves things to.</summary>
        public static RectTransform Place(string name, GameObject parent, float x, float y)
        {
            var rect = Go(name, parent).GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(x, y);
            return rect;
        }

        public static Image Image(string name, GameObject parent, bool active = true) => Go(name, parent, active).AddComponent<Image>();

        public static Button Button(string name, GameObject parent, UnityAction onClick, bool active = true)
        {
            var go = Go(name, parent, active);
            go.AddComponent<Image>();
            var b = go.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>An animator with the states its code plays; each lasts 1 s unless given as "name:seconds".</summary>
        public static Animator Animator(GameObject go, string defaultState, params string[] states)
        {
            var a = go.AddComponent<Animator>();
            a.DefaultState = defaultState;
            foreach (var s in states.Prepend(defaultState))
            {
                var parts = s.Split(':');
                a.StateLengths[parts[0]] = parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1;
            }
            return a;
        }

        /// <summary>A transition from a state (null: any) to another when every bool condition ("Name" or "!Name") holds.</summary>
        public static void Transition(Animator a, string from, string to, params string[] when) =>
            a.Transitions.Add(new Animator.Transition { From = from, To = to, When = when });

        /// <summary>A UI skeleton with the animations ("name" or "name:seconds") and skins its code reads.</summary>
        public static SkeletonGraphic Spine(GameObject go, string[] animations, params string[] skins)
        {
            var s = go.AddComponent<SkeletonGraphic>();
            s.skeletonDataAsset = new SkeletonDataAsset();
            foreach (var a in animations)
            {
                var parts = a.Split(':');
                s.skeletonDataAsset.Data.Animations.Add(new Spine.Animation(parts[0], parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1));
            }
            foreach (var k in skins) s.skeletonDataAsset.Data.Skins.Add(new Skin(k));
            return s;
        }

        /// <summary>The flying icon the game takes from Resources ("Prefab/移动动画元件").</summary>
        public static GameObject FlyPrefab()
        {
            var fly = Go("移动动画元件");
            Add<UI_ItemMoveAction>(fly, m => m.IconArt = Image("图标", fly));
            return Prefab(fly);
        }

        public static GameObject Prefab(GameObject go) => PlayerLoop.MakePrefab(go);
        public static Sprite Sprite(string name) => new Sprite(name);
        public static AudioClip Clip(string name) => new AudioClip(name);
    }
}
