using System;
using System.IO;
using Play;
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
			Debug.Output = TextWriter.Null;
			UnityEngine.Random.InitState(7);
			Host = new Host(SaveDir);
		}

		protected void Open(string scene) => Host.Open(scene);
		protected string Do(string command) => Host.Do(command);
		protected static GameObject Find(string name) => Host.Find(name);
		protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

		public void Dispose()
		{
			PlayerLoop.Reset();
			if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
		}
	}
}
