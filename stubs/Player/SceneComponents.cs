// Stand-in for what the game's level scenes hold besides their ground: the objects every level's scripts look up by tag, and
// the small scene components (sounds, blinking lights, bullets, the colour picker) as the tutorial carries them.
using UnityEngine;

namespace Player
{
	internal static partial class Scenes
	{
		/// <summary>The colour of unclaimed roof tiles, shared by the tiles and gameControl.</summary>
		static readonly Material emptyTile = new Material { name = "empty", color = new Color(0.8f, 0.8f, 0.8f, 1f) };

		/// <summary>
		/// The level's own objects: level manager, game controller, sun, camel, the spawn control with its spawn points, and
		/// the player with its camera looking down by pitch degrees; the player stands on the first spawn point.
		/// </summary>
		internal static GameObject Level(float pitch, float low, float high, params Vector3[] spawns)
		{
			Make("levelManager", "Untagged", Vector3.zero, typeof(levelManager));
			gameControl gc = Make("GameController", "GameController", Vector3.zero, typeof(gameControl)).GetComponent<gameControl>();
			gc.emptyColor = emptyTile;
			gc.fon = Prefabs.Art<Font>("font");
			gc.minX = gc.minZ = -300f;
			gc.maxX = gc.maxZ = 300f;
			Make("sun", "sun", new Vector3(0f, 900f, 0f), typeof(Light));
			Make("kamel", "kamel", Vector3.zero);
			Make("PlayerSpawnCTRL", "PlayerSpawnCTRL", Vector3.zero, typeof(PlayerSpawnController));
			foreach (Vector3 s in spawns) Make("PlayerSpawn", "PlayerSpawn", s);
			GameObject player = Make("Player", "Player", spawns[0], typeof(CharacterController), typeof(NDDJoystick), typeof(NDDJoystick), typeof(mouseTouch));
			player.GetComponent<mouseTouch>().cameraHeigtMin = low;
			player.GetComponent<mouseTouch>().cameraHeigtMax = high;
			player.GetComponent<mouseTouch>().cannonBallPrefab = Resources.Load("Cannonball 1") as GameObject;
			GameObject cam = Make("Main Camera", "MainCamera", spawns[0], typeof(Camera), typeof(AudioSource));
			cam.transform.parent = player.transform;
			cam.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
			return player;
		}

		/// <summary>A roof tile ("tak") of the given size, unclaimed, under a parent if one is given.</summary>
		internal static GameObject Tile(Vector3 at, float size, Transform parent = null)
		{
			GameObject t = Make("rooftile", "tak", at, typeof(tile), typeof(MeshRenderer), typeof(BoxCollider));
			t.GetComponent<MeshRenderer>().sharedMaterial = emptyTile;
			t.transform.localScale = new Vector3(size, 1f, size);
			if (parent != null) t.transform.parent = parent;
			return t;
		}

		/// <summary>
		/// The small scene components near a point: a blinking mast light, a bell that rings now and then, night sounds, two
		/// practice bullets (one destroyed, one pooled), and the colour picker (a ball dragged over colour swatches on layer 8,
		/// GUI textures rescaled from the 640 x 320 design) in front of the camera at cam.
		/// </summary>
		internal static void Components(Vector3 at, Transform cam)
		{
			Make("mast light", "Untagged", at + new Vector3(0f, 40f, 0f), typeof(Light), typeof(blink));
			var bell = Make("bell", "Untagged", at + new Vector3(10f, 30f, 0f), typeof(AudioSource), typeof(audioplayonce));
			bell.GetComponent<audioplayonce>().clip = new AudioClip { name = "bell" };
			var night = Make("night sounds", "Untagged", at, typeof(AudioSource), typeof(audioRandom));
			night.GetComponent<AudioSource>().enabled = false;
			night.GetComponent<audioRandom>().otherClip = new[] { new AudioClip { name = "cricket" }, new AudioClip { name = "owl" }, new AudioClip { name = "dog" } };
			Make("bullet", "bullet", at + new Vector3(-20f, 30f, 0f), typeof(BulletDestroy));
			Make("bullet", "bullet", at + new Vector3(-20f, 34f, 0f), typeof(BulletRecycle));

			// The picker stands unturned 3 units before the camera, low on the right of the screen; a drag moves the ball with
			// the pointer, and its sweep upwards finds the swatch just above it.
			Vector3 o = cam.position + cam.forward * 3f + cam.rotation * new Vector3(0.15f, -0.2f, 0f);
			Make("toggle", "toggle", o + new Vector3(0f, 0.2f, 0f), typeof(GUITexture));
			var ball = Make("picked colour", "Untagged", o + new Vector3(0f, -0.3f, 0f), typeof(MeshRenderer));
			Make("ball light", "Untagged", ball.transform.position, typeof(Light)).transform.parent = ball.transform;
			var picker = Make("colour ball", "GUIelement", o, typeof(GUITexture), typeof(MeshCollider), typeof(MouseController));
			picker.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			picker.GetComponent<MouseController>().ball = ball;
			picker.GetComponent<GUITexture>().pixelInset = new Rect(40f, 20f, 32f, 32f);
			Color[] swatches = { Color.red, Color.yellow, Color.blue };
			for (int i = 0; i < swatches.Length; i++)
			{
				var s = Make("swatch", "GUIGroupElement", o + new Vector3(0.07f + 0.07f * i, 0.09f, 0f), typeof(GUITexture), typeof(MeshCollider));
				s.layer = 8;
				s.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				s.GetComponent<GUITexture>().color = swatches[i];
				s.GetComponent<GUITexture>().pixelInset = new Rect(80f + 40f * i, 40f, 32f, 32f);
			}
			Make("scaling", "Untagged", Vector3.zero, typeof(scaling));
		}
	}
}
