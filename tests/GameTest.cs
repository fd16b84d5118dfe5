using System;
using System.IO;
using Play;
using Spine.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test opens the game afresh, with its own save folder, as a player starting it.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        protected readonly Host Host;

        protected GameTest()
        {
            ResetStatics();
            Debug.Output = TextWriter.Null;
            UnityEngine.Random.InitState(7);
            Host = new Host(SaveDir);
        }

        protected void Open(string scene) => Host.Open(scene);
        protected string Do(string command) => Host.Do(command);
        protected static GameObject Find(string name) => Host.Find(name);
        protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
        /// <summary>The animation playing on the skeleton under this object.</summary>
        protected static string Spine(Component owner) => owner.GetComponentInChildren<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name;

        /// <summary>A new start of the program: the game's static flags and counters back to their defaults.</summary>
        static void ResetStatics()
        {
            foreach (var type in typeof(QuestData_Calculator).Assembly.GetTypes())
                foreach (var f in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsLiteral && (f.FieldType.IsValueType || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) && !type.IsGenericTypeDefinition)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }

        protected static QuestData_Calculator Data => QuestData_Calculator.Instance;

        /// <summary>Ends the game; a test fails if the game's code threw in any frame of it.</summary>
        public void Dispose()
        {
            var thrown = PlayerLoop.Exceptions.ToArray();
            PlayerLoop.Reset();
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
            Assert.Empty(thrown);
        }
    }
}
