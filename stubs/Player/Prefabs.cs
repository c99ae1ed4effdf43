// Stand-in for the game's assets: the prefabs the scripts load or are handed, and blank art under every name they load.
using System;
using UnityEngine;

namespace Player
{
	internal static partial class Prefabs
	{
		static readonly string[] Materials = {
			"Dawndusk", "Daytime Simple Water", "Eerie", "MoonShine", "Nighttime Simple Water", "Overcast1", "Overcast2", "StarryNight",
			"Sunny1", "Sunny2", "WorldatNight", "daysky", "lsd", "nightsky", "spark", "world" };
		static readonly string[] Textures = { "background", "backgroundsel", "claim", "down", "fireball", "spidertx", "tower", "up" };
		static readonly string[] Sounds = { "boink01", "boink02", "boink03", "boink04", "error" };

		internal static void Register()
		{
			Resources.assets.Clear();
			foreach (string n in Materials) Resources.Register(n, new Material());
			foreach (string n in Textures) Resources.Register(n, new Texture2D(1, 1));
			foreach (string n in Sounds) Resources.Register(n, new AudioClip());
			Resources.Register("font", new Font());
			foreach (string n in Rivals) Resources.Register(n, Rival(n));
			RegisterPrefabs();
		}

		/// <summary>The rivals' (and the menu preview's) vehicles.</summary>
		internal static readonly string[] Rivals = { "crow", "apache", "drone", "spider", "balloon", "globalhawk", "jetman" };

		static partial void RegisterPrefabs();

		/// <summary>A vehicle: the rival's AI and mover, a body that does not fall, a sound, and a model child with its material.</summary>
		static GameObject Rival(string name)
		{
			GameObject go = Prefab(name, "enemy", typeof(enemy), typeof(Mover), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
			go.GetComponent<Rigidbody>().useGravity = false;
			go.GetComponent<SphereCollider>().radius = 2f;
			var model = new GameObject(name + " model", typeof(MeshRenderer), typeof(SkinnedMeshRenderer));
			model.transform.parent = go.transform;
			foreach (Renderer r in model.GetComponents<Renderer>()) r.sharedMaterial = new Material { name = name };
			return go;
		}

		/// <summary>A prefab: an inactive object, kept out of the scene once registered.</summary>
		internal static GameObject Prefab(string name, string tag, params Type[] components)
		{
			var go = new GameObject(name) { tag = tag };
			go.SetActive(false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>A blank art asset registered under a name, or the one already there.</summary>
		internal static T Art<T>(string name) where T : UnityEngine.Object, new()
		{
			if (!(Resources.Load(name) is T art)) Resources.Register(name, art = new T());
			return art;
		}
	}
}
