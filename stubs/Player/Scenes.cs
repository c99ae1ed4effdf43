// Stand-in for the game's scenes: the scene table by index and name, and what each scene holds that the scripts read.
using System;
using UnityEngine;

namespace Player
{
	internal static partial class Scenes
	{
		/// <summary>Scene names by build index, as the menu loads them and the level tables number them.</summary>
		internal static readonly string[] Names = {
			"menu", "stpetersburg", "baltic", "stockholm", "ankor", "ayutthaya", "berlin", "constatinople", "hongkong", "london",
			"macciopicchu", "lhasa", "newyork", "rapanui", "rio", "rome", "thera", "shanghai", "chicago", "vegas", "earth",
			"tutorial", "aztech", "paris" };

		internal static int Index(string name) { return Array.IndexOf(Names, name); }

		/// <summary>Fills the engine's scene table and the asset table.</summary>
		internal static void Register()
		{
			Engine.scenes.Clear();
			for (int i = 0; i < Names.Length; i++)
			{
				int level = i;
				Engine.scenes.Add((Names[i], () => Build(level)));
			}
			Prefabs.Register();
		}

		static void Build(int level)
		{
			if (level == 0) Menu();
			else if (level == 20) Earth();
			else if (level == 21) Tutorial();
			else City(level);
		}

		static partial void Menu();
		static partial void City(int level);
		static partial void Earth();
		static partial void Tutorial();

		/// <summary>A new scene object with a tag and a position.</summary>
		internal static GameObject Make(string name, string tag, Vector3 position, params Type[] components)
		{
			var go = new GameObject(name, components) { tag = tag };
			go.transform.position = position;
			return go;
		}
	}
}
