// Stand-in for the engine's services (UnityEngine): Time, Input, Debug, Application, JsonUtility,
// the Inspector attributes, and the asset types the game only holds (AudioClip, Sprite).
using System;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = 0;
        }
    }

    public static class Input
    {
        /// <summary>Set by the host: the pointer's place and which mouse buttons are held.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool[] MouseButtons { get; } = new bool[3];
        public static bool GetMouseButton(int button) => MouseButtons[button];
        internal static void Reset() { mousePosition = Vector3.zero; Array.Clear(MouseButtons, 0, 3); }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the host may point it elsewhere.</summary>
        public static TextWriter Output = Console.Error;
        public static void Log(object message) => Output.WriteLine(message);
        public static void LogWarning(object message) => Output.WriteLine("warning: " + message);

        public static void LogError(object message) => Output.WriteLine("error: " + message);
    }

    public static class Application
    {
        /// <summary>Set by the host: the folder the game saves into.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-save");
    }

    public static class JsonUtility
    {
        // The engine's serializer writes public (and [SerializeField]) fields only, never properties.
        static readonly JsonSerializerOptions plain = Options(false), pretty = Options(true);

        static JsonSerializerOptions Options(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object) return;
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                    if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
            });
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                TypeInfoResolver = resolver,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            };
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>A sound asset: only a name here, sound is not played.</summary>
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    /// <summary>A picture asset: only a name here, nothing is drawn.</summary>
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class AudioSource : Behaviour
    {
        /// <summary>The last clip played, for the host's show command.</summary>
        [NonSerialized] public AudioClip LastPlayed;
        public void PlayOneShot(AudioClip clip) => LastPlayed = clip;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Collider2D : Behaviour { }
}
