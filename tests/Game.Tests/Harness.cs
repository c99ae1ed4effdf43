using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game as the start program does, in one process, and drives it with the start's commands.</summary>
	internal static class Harness
	{
		internal static readonly List<string> Log = new List<string>();

		internal static void Boot(int scene, string prefsFile = null, int seed = 1)
		{
			Engine.Reset();
			Input.Reset();
			PlayerPrefs.Reset(prefsFile);
			UnityEngine.Random.Seed(seed);
			// A new program starts signed out of Play Games.
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			Social.Active = null;
			Log.Clear();
			Engine.log = Log.Add;
			Program.fast = true;
			Program.Start(scene);
		}

		internal static void Do(params string[] commands) { foreach (string c in commands) Program.Run(c); }

		internal static string Screen { get { return GUI.ScreenText(); } }
	}
}
