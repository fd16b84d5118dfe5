/*
 * Stands in for the engine when the game is driven by typed commands. The constructor resets the
 * player loop, points the save path at the given folder and hands scene building to Scenes.Build.
 * Open loads a scene and runs one frame. Do splits a command line, finds the named objects with
 * Find, raises clicks and pointer or drag events through PlayerLoop.RaiseEvent, then runs one
 * frame of FrameStep seconds so the game reacts before the reply comes back. Show prints the
 * object tree with what each component displays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Does the engine's part: builds the scenes the game loads, runs frames at a fixed step and
    /// carries out typed commands as a player's pointer would.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Seconds that each PlayerLoop.Step advances; Wait converts seconds into frames by this,
        /// so one second is 50 frames.
        /// </summary>
        public const float FrameStep = 0.02f;
        public const string Help = "wait S | click NAME | hover NAME | leave NAME | drag NAME TARGET | press NAME | release NAME | show [NAME] | scene | quit";

        public Host(string saveFolder)
        {
            PlayerLoop.Reset();
            // The save path is set and the folder created before any scene is built, so anything
            // saved under persistentDataPath goes into this folder.
            Application.persistentDataPath = saveFolder;
            Directory.CreateDirectory(saveFolder);
            PlayerLoop.SceneBuilder = Scenes.Build;
        }

        public void Open(string scene)
        {
            PlayerLoop.LoadScene(scene);
            // One frame after the load lets the new scene's objects run once before the first
            // command arrives.
            Frames(1);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) PlayerLoop.Step(FrameStep);
        }

        /// <summary>
        /// Rounds to the nearest whole frame and never runs fewer than one: wait 0.5 gives 25
        /// frames, and wait 0.001 still gives 1.
        /// </summary>
        public static void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Round(seconds / FrameStep)));

        /// <summary>Carries out one typed command; returns what it prints, or null to quit.</summary>
        public string Do(string line)
        {
            // A blank line returns an empty reply and runs no frame. A missing object name makes
            // Need throw, and that ArgumentException's message becomes the reply.
            var words = Split(line);
            if (words.Count == 0) return "";
            string arg = words.Count > 1 ? words[1] : null;
            try
            {
                switch (words[0])
                {
                    case "quit": return null;
                    case "scene": return PlayerLoop.ActiveScene;
                    // Waits one second when no number is given; the invariant culture makes "0.5"
                    // parse the same on any locale.
                    case "wait": Wait(float.Parse(arg ?? "1", System.Globalization.CultureInfo.InvariantCulture)); return "";
                    case "show": return Show(arg == null ? null : Need(arg));
                    case "click": return Click(Need(arg));
                    // Hover and leave put the named object itself under the pointer and raise the
                    // event on it or on its nearest ancestor that has a handler.
                    case "hover": Pointer<IPointerEnterHandler>(Need(arg), Need(arg), (h, e) => h.OnPointerEnter(e)); return Done();
                    case "leave": Pointer<IPointerExitHandler>(Need(arg), Need(arg), (h, e) => h.OnPointerExit(e)); return Done();
                    case "press":
                        // Press is an enter followed by holding mouse button 0; release lets the
                        // button go first and raises the exit after it, the reverse order.
                        Pointer<IPointerEnterHandler>(Need(arg), Need(arg), (h, e) => h.OnPointerEnter(e));
                        Input.MouseButtons[0] = true;
                        return Done();
                    case "release":
                        Input.MouseButtons[0] = false;
                        Pointer<IPointerExitHandler>(Need(arg), Need(arg), (h, e) => h.OnPointerExit(e));
                        return Done();
                    case "drag":
                        // The drag begins with the item under the pointer, then moves and ends
                        // with the target under the pointer. All three events happen in the same
                        // frame, and one frame runs after them.
                        GameObject item = Need(arg), target = Need(words.Count > 2 ? words[2] : null);
                        Pointer<IBeginDragHandler>(item, item, (h, e) => h.OnBeginDrag(e));
                        Pointer<IDragHandler>(item, target, (h, e) => h.OnDrag(e));
                        Pointer<IEndDragHandler>(item, target, (h, e) => h.OnEndDrag(e));
                        return Done();
                    default: return "unknown command; " + Help;
                }
            }
            catch (ArgumentException e) { return e.Message; }
        }

        static string Done()
        {
            Frames(1);
            return "";
        }

        /// <summary>
        /// Splits on whitespace, with double quotes grouping words: drag "a b" c gives drag, a b
        /// and c. Quote marks never become part of a word, and the space appended to the line
        /// flushes the last word.
        /// </summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line.Trim() + " ")
            {
                if (ch == '"') quoted = !quoted;
                else if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (word.Length > 0) words.Add(word.ToString());
                    word.Clear();
                }
                else word.Append(ch);
            }
            return words;
        }

        /// <summary>The active object of that name (or path a/b/c), else the first inactive one.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var all = PlayerLoop.Roots.SelectMany(r => Tree(r.transform)).Select(t => t.gameObject).ToList();
            var matches = all.Where(g => g.name == name || PathOf(g.transform).EndsWith("/" + name)).ToList();
            return matches.FirstOrDefault(g => g.activeInHierarchy) ?? matches.FirstOrDefault();
        }

        /// <summary>
        /// Every command that names an object goes through this, turning a missing name into the
        /// reply text.
        /// </summary>
        static GameObject Need(string name) => Find(name) ?? throw new ArgumentException("no object named " + (name ?? "(none)"));

        static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            foreach (Transform child in t)
                foreach (var d in Tree(child)) yield return d;
        }

        /// <summary>
        /// Builds the path from the root down with a leading slash, e.g. /UI/shop/cup, which is why
        /// Find compares against "/" + name.
        /// </summary>
        static string PathOf(Transform t) => t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;

        static string Click(GameObject go)
        {
            // A click needs a Button that is active in hierarchy, enabled and interactable;
            // otherwise the reply says why and no frame runs. The pointer is moved onto the object
            // first, so listeners reading the mouse position see it there.
            var button = go.GetComponent<Button>();
            if (button == null) return go.name + " has no button";
            if (!go.activeInHierarchy || !button.enabled || !button.interactable) return go.name + " does not take clicks now";
            Input.mousePosition = go.transform.position;
            PlayerLoop.RaiseEvent(button.onClick.Invoke);
            return Done();
        }

        /// <summary>Raises a pointer event on the first handler from <paramref name="go"/> up, with <paramref name="under"/> under the pointer.</summary>
        static void Pointer<T>(GameObject go, GameObject under, Action<T, PointerEventData> call) where T : class
        {
            Input.mousePosition = under.transform.position;
            var data = new PointerEventData { pointerCurrentRaycast = new RaycastResult { gameObject = under }, position = under.transform.position };
            PlayerLoop.RaiseEvent(() =>
            {
                // Only the nearest object with at least one usable handler of T gets the event;
                // all of its handlers receive the same event data and ancestors further up get
                // nothing. Inactive or disabled behaviours are skipped, while handlers that are
                // not behaviours always count.
                for (Transform t = go.transform; t != null; t = t.parent)
                {
                    var handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                    if (handlers.Count == 0) continue;
                    foreach (var h in handlers) call(h, data);
                    return;
                }
            });
        }

        /// <summary>The tree under an object (or every root) with what a player would see of each.</summary>
        public static string Show(GameObject go)
        {
            var text = new StringBuilder();
            // With no object every root is printed; TrimEnd drops the newline after the last line.
            foreach (var root in go != null ? new[] { go } : PlayerLoop.Roots.ToArray()) Show(root.transform, 0, text);
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// Prints one line per object, indented two spaces per level of depth, then its children in
        /// order.
        /// </summary>
        static void Show(Transform t, int depth, StringBuilder text)
        {
            var go = t.gameObject;
            text.Append(new string(' ', depth * 2)).Append(go.name);
            // Uses activeSelf, so only the object that was itself switched off is marked, not the
            // children under it.
            if (!go.activeSelf) text.Append(" (inactive)");
            if (t.localPosition != Vector3.zero) text.Append($" at {(Vector2)t.localPosition}");
            foreach (var c in go.GetComponents<Component>())
            {
                // Case order matters: Text, SkeletonGraphic, Image, Button, AudioSource and
                // Animator are caught before the last case, which tags any other behaviour with
                // its type name. Transform and RectTransform add nothing, and neither do
                // components that are not behaviours.
                switch (c)
                {
                    case Transform _: break;
                    case Text x: text.Append(x.enabled ? $" \"{x.text}\"" : " text-off"); break;
                    case SkeletonGraphic s:
                        // The animation playing on track 0, or "-" when none plays.
                        text.Append($" spine:{s.AnimationState.GetCurrent(0)?.Animation.Name ?? "-"}");
                        if (s.Skeleton.Skin != null) text.Append($" skin:{s.Skeleton.Skin.Name}");
                        break;
                    case Image x:
                        text.Append(" img");
                        if (!x.enabled) text.Append("-off");
                        // Fill is printed only below 1, and a colour only when it is not opaque
                        // white.
                        if (x.fillAmount < 1) text.Append($" fill:{x.fillAmount:0.##}");
                        if (x.color.r != 1 || x.color.g != 1 || x.color.b != 1 || x.color.a != 1) text.Append($" {x.color}");
                        if (x.sprite != null) text.Append($" sprite:{x.sprite.name}");
                        break;
                    case Button x: text.Append(x.enabled && x.interactable ? " [button]" : " [button-off]"); break;
                    case AudioSource x:
                        text.Append(" {AudioSource}");
                        if (x.LastPlayed != null) text.Append($" played:{x.LastPlayed.name}");
                        break;
                    case Animator x: text.Append($" anim:{x.CurrentState}@{x.GetCurrentAnimatorStateInfo(0).normalizedTime:0.##}"); break;
                    case Behaviour b: text.Append(" {").Append(c.GetType().Name).Append(b.enabled ? "" : " off").Append('}'); break;
                }
            }
            text.AppendLine();
            foreach (Transform child in t) Show(child, depth + 1, text);
        }
    }
}
