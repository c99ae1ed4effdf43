// Stand-in for the game's city level scenes: one small city of houses with roof tiles, the player with its camera, spawn points,
// sun, water, parking spots, a volcano, a statue and the level's controller objects, wired as the scenes' inspector fields were.
using UnityEngine;

namespace Player
{
	internal static partial class Scenes
	{
		/// <summary>Roof tile pitch, tiles along a house side, and the pitch of the houses (a house and its street).</summary>
		internal const float TileSize = 16f;
		internal const int HouseSide = 4;
		const float Block = 80f;
		const int Grid = 10;

		/// <summary>Levels with scrap cars around their parking spots.</summary>
		static readonly int[] CarLevels = { 1, 3, 6, 8, 9, 12, 14, 17, 18, 19, 23 };

		static partial void City(int level)
		{
			Make("Sun", "sun", new Vector3(0f, 800f, 0f), typeof(Light)).transform.rotation = Quaternion.Euler(50f, 30f, 0f);
			GameObject water = Make("Water", "water", new Vector3(0f, -1f, 0f), typeof(MeshRenderer));
			water.transform.localScale = new Vector3(4000f, 1f, 4000f);
			water.GetComponent<MeshRenderer>().sharedMaterial = Resources.Load("Daytime Simple Water") as Material;
			Make("Camel", "kamel", new Vector3(-900f, 0f, 900f), typeof(MeshRenderer));

			// The city: a grid of houses made from the middle out, so the roofs are numbered from the middle out too; the statue
			// takes the place of a house, the parking spots sit at street corners.
			float half = (Grid - 1) * Block / 2f;
			var cells = new System.Collections.Generic.List<Vector2>();
			for (int i = 0; i < Grid; i++)
				for (int j = 0; j < Grid; j++) cells.Add(new Vector2(i, j));
			cells.Sort((a, b) => Order(a).CompareTo(Order(b)));
			foreach (Vector2 cell in cells)
				{
					int i = (int)cell.x, j = (int)cell.y;
					var at = new Vector3(i * Block - half, 0f, j * Block - half);
					if (i == 4 && j == 5)
					{
						GameObject statue = Make("Statue", "statue", at + new Vector3(0f, 20f, 0f), typeof(MeshRenderer), typeof(SphereCollider));
						statue.GetComponent<SphereCollider>().radius = 20f;
					}
					else House(at, 30f + 10f * ((i * 7 + j * 3) % 3), HouseSide, emptyTile, (i * Grid + j) % 9 == 4 ? 25 : 0);
					if (i % 3 == 1 && j % 3 == 1) Make("Parkering", "Parkering", at + new Vector3(Block / 2f, 0.5f, Block / 2f));
				}

			// Spawn points round the city, at street level, not in line with a street.
			float edge = half + Block;
			for (int k = 0; k < 8; k++)
			{
				Vector3 dir = Quaternion.Euler(0f, 45f * k + 10f, 0f) * new Vector3(0f, 0f, edge);
				Make("Spawn " + k, "PlayerSpawn", new Vector3(Mathf.Round(dir.x), 0f, Mathf.Round(dir.z)));
			}
			Make("Spawn controller", "PlayerSpawnCTRL", Vector3.zero, typeof(PlayerSpawnController));

			// The volcano beyond a corner: a mountain and the crater the fireballs leave from.
			Make("Volcano", "Untagged", new Vector3(edge, 0f, edge), typeof(MeshRenderer)).transform.localScale = new Vector3(200f, 120f, 200f);
			Transform crater = Make("Crater", "Untagged", new Vector3(edge, 130f, edge)).transform;

			// The Baltic sea's submarines, in the streets of the harbour.
			if (Names[level] == "baltic")
				for (int k = 1; k <= 3; k++)
				{
					GameObject sub = Make("sub" + k, "Untagged", new Vector3((k - 2) * Block * 2f, 0f, Block / 2f), typeof(MeshRenderer), typeof(SphereCollider));
					sub.GetComponent<SphereCollider>().radius = 8f;
				}

			// The player: mouse and touch control on a character controller with two joysticks, the camera above looking down; the
			// city is a small map (smaller balls and towers).
			GameObject player = Make("Player", "Player", Vector3.zero, typeof(CharacterController), typeof(NDDJoystick), typeof(NDDJoystick), typeof(mouseTouch));
			mouseTouch touch = player.GetComponent<mouseTouch>();
			touch.cameraHeigtMin = 200f;
			touch.cameraHeigtMax = 900f;
			touch.cannonBallPrefab = Resources.Load("Cannonball 1") as GameObject;
			touch.buttons = true;
			touch.smallmap = true;
			GameObject cam = Make("Main Camera", "MainCamera", Vector3.zero, typeof(Camera), typeof(AudioSource));
			cam.transform.parent = player.transform;
			cam.transform.localPosition = new Vector3(0f, 700f, -285f);
			cam.transform.localRotation = Quaternion.Euler(44f, 0f, 0f);

			GameObject control = Make("Game controller", "GameController", Vector3.zero, typeof(gameControl));
			gameControl game = control.GetComponent<gameControl>();
			game.vulcano = crater;
			game.emptyColor = emptyTile;
			game.minX = game.minZ = -half;
			game.maxX = game.maxZ = half;
			game.fon = Resources.Load("font") as Font;
			game.fillWithCars = System.Array.IndexOf(CarLevels, level) >= 0;
			Make("levelManager", "Untagged", Vector3.zero, typeof(levelManager));
		}

		/// <summary>Where a grid cell comes in the middle-out order: by distance from the middle, then by angle.</summary>
		static float Order(Vector2 cell)
		{
			Vector2 d = cell - new Vector2((Grid - 1) / 2f, (Grid - 1) / 2f);
			return Mathf.Round(d.sqrMagnitude * 100f) + Mathf.Atan2(d.y, d.x) / 10f;
		}

		/// <summary>A house ("hus", a ToweHit piece) standing at a ground point with a square roof of side x side tiles ("tak") in
		/// the roof material on top; with a value above 0 its diagonal tiles are worth that much (gameControl makes the rest worth 1).</summary>
		internal static GameObject House(Vector3 at, float height, int side, Material roof, int value = 0)
		{
			float width = side * TileSize;
			GameObject house = Make("House", "hus", at, typeof(MeshRenderer), typeof(SphereCollider), typeof(ToweHit));
			SphereCollider body = house.GetComponent<SphereCollider>();
			body.center = new Vector3(0f, height / 2f, 0f);
			body.radius = height / 2f - 2f;
			for (int x = 0; x < side; x++)
				for (int z = 0; z < side; z++)
				{
					GameObject t = Make("Roof tile", "tak", at + new Vector3((x + 0.5f) * TileSize - width / 2f, height, (z + 0.5f) * TileSize - width / 2f),
						typeof(MeshRenderer), typeof(BoxCollider), typeof(tile));
					t.transform.localScale = new Vector3(TileSize * 0.95f, 1f, TileSize * 0.95f);
					// The tile's sphere sits low, its top just over the roof, so a tap on a far roof is not taken by the one before it.
					t.GetComponent<BoxCollider>().center = new Vector3(0f, -TileSize / 4f, 0f);
					t.GetComponent<MeshRenderer>().sharedMaterial = roof;
					if (x == z) t.GetComponent<tile>().propertyValue = value;
					t.transform.parent = house.transform;
				}
			return house;
		}
	}
}
