// Stand-in for the Unity player: starts at the first scene and runs frames, fed by commands on standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using UnityEngine;

namespace Player
{
	internal static class Program
	{
		internal static bool fast;
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double nextFrame;

		static int Main(string[] args)
		{
			int scene = 0, width = 1920, height = 1080;
			string prefs = "player.prefs";
			for (int i = 0; i + 1 < args.Length || (i < args.Length && args[i] == "--fast"); i++)
			{
				string v = args[i] == "--fast" ? null : args[i + 1];
				switch (args[i])
				{
					case "--fast": fast = true; continue;
					case "--width": width = int.Parse(v); break;
					case "--height": height = int.Parse(v); break;
					case "--scene": scene = int.TryParse(v, out int n) ? n : Scenes.Index(v); break;
					case "--prefs": prefs = v; break;
					case "--seed": UnityEngine.Random.Seed(int.Parse(v)); break;
					case "--player": PlayGamesSettings.SetPlayer(v); break;
					case "--room": PlayGamesSettings.RoomFolder = v; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
				}
				i++;
			}
			Screen.Set(width, height);
			PlayerPrefs.Reset(prefs);
			Start(scene);

			var lines = new BlockingCollection<string>();
			new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			while (!Engine.quit)
			{
				// With --fast this blocks until a command arrives, so frames run only inside
				// commands, unlike a Unity player, which keeps running frames on its own;
				// otherwise an idle pass runs one frame.
				if (lines.TryTake(out string line, fast ? Timeout.Infinite : 0)) Run(line.Trim());
				else if (lines.IsCompleted) break;
				else RunFrames(1);
			}
			PlayerPrefs.Save();
			return 0;
		}

		/// <summary>Builds the scene and asset tables and loads the first scene, as the player does at launch.</summary>
		internal static void Start(int scene)
		{
			Scenes.Register();
			// The pointer starts mid-screen, as a desktop player's does, not on an edge that turns a level's camera.
			Input.SetMouse(new Vector2(Screen.width / 2f, Screen.height / 2f));
			Engine.LoadNow(scene, false);
			RunFrames(1);
		}

		/// <summary>Runs frames, paced to real time unless --fast.</summary>
		internal static void RunFrames(int count)
		{
			for (int i = 0; i < count && !Engine.quit; i++)
			{
				if (!fast)
				{
					nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds) + Time.deltaTime;
					double wait = nextFrame - clock.Elapsed.TotalSeconds;
					if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				}
				Engine.Frame();
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>A screen point given from the top left, as GUI rects are, in Input's bottom-left form.</summary>
		static Vector2 At(string x, string y) { return new Vector2(F(x), Screen.height - F(y)); }

		internal static void Run(string line)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			try
			{
				switch (w[0])
				{
					case "wait": RunFrames((int)Math.Round(F(w[1]) / Time.deltaTime)); break;
					case "click":
						int b = w.Length > 3 ? Array.IndexOf(new[] { "left", "right", "middle" }, w[3]) : 0;
						Input.SetMouse(At(w[1], w[2]));
						Input.PressButton(b); RunFrames(1);
						Input.ReleaseButton(b); RunFrames(1);
						break;
					case "touch":
						Input.AddTouch(At(w[1], w[2]), TouchPhase.Began); RunFrames(1);
						Input.AddTouch(At(w[1], w[2]), TouchPhase.Ended); RunFrames(1);
						break;
					case "drag":
						Input.SetMouse(At(w[1], w[2]));
						Input.PressButton(0); RunFrames(1);
						for (int s = 1; s <= 10; s++)
						{
							Input.SetMouse(Vector2.Lerp(At(w[1], w[2]), At(w[3], w[4]), s / 10f));
							RunFrames(1);
						}
						Input.ReleaseButton(0); RunFrames(1);
						break;
					case "key": Input.PressKey(string.Join(" ", w.Skip(1)).ToLowerInvariant()); RunFrames(1); break;
					case "scroll": Input.SetScroll(F(w[1])); RunFrames(1); break;
					case "show": Show(); break;
					case "look": Look(w[1]); break;
					case "send":
						object arg = w.Length < 4 ? null : int.TryParse(w[3], out int i) ? i : float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : (object)w[3];
						foreach (GameObject go in GameObject.FindGameObjectsWithTag(w[1]))
							if (arg == null) go.SendMessage(w[2], SendMessageOptions.DontRequireReceiver);
							else go.SendMessage(w[2], arg, SendMessageOptions.DontRequireReceiver);
						RunFrames(1);
						break;
					case "quit": Engine.quit = true; break;
					default: Console.WriteLine("? commands: wait S, click X Y [left|right|middle], touch X Y, drag X1 Y1 X2 Y2, key NAME, scroll N, show, look TAG, send TAG METHOD [ARG], quit"); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("? " + line + ": " + e.Message);
			}
		}

		static void Show()
		{
			Console.WriteLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName + ", t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
			GUI.PrintScreen(Console.Out);
		}

		static void Look(string tag)
		{
			Camera cam = Camera.main;
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
			{
				string line = go.name + " at " + go.transform.position;
				if (cam)
				{
					Vector3 s = cam.WorldToScreenPoint(go.transform.position);
					if (s.z > 0) line += " screen (" + Mathf.RoundToInt(s.x) + ", " + Mathf.RoundToInt(Screen.height - s.y) + ")";
				}
				Renderer r = go.GetComponent<Renderer>();
				if (!r) r = go.GetComponentInChildren<Renderer>();
				if (r && r.sharedMaterial != null) line += " colour " + r.sharedMaterial.color;
				tile t = go.GetComponent<tile>();
				if (t) line += " tile " + t.id + " owner '" + t.controlledBy + "'" + (t.mine ? " mine" : "");
				foreach (Behaviour b in go.GetComponents<Behaviour>().Where(b => !b.enabled)) line += " " + b.GetType().Name + " off";
				Console.WriteLine(line);
			}
		}
	}
}
