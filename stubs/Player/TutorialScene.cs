// Stand-in for the game's tutorial scene (level 21): hilly ground patches, a small town round a central roof, two clusters of
// roof tiles for the wildfire demo, a ferry on the water with a name that follows it, and the player carrying the tutorial.
using UnityEngine;

namespace Player
{
	internal static partial class Scenes
	{
		static partial void Tutorial()
		{
			GameObject player = Level(18f, 40f, 300f, new Vector3(0f, 160f, -300f));
			tutorial tut = player.AddComponent<tutorial>();
			tut.ground1 = new Material { name = "grass", color = Color.green };
			tut.ground2 = new Material { name = "sand", color = Color.yellow };
			tut.ground3 = new Material { name = "rock", color = Color.gray };
			tut.ground4 = new Material { name = "snow", color = Color.white };
			tut.house1 = new Material { name = "brick", color = Color.red };
			tut.house2 = new Material { name = "plaster", color = Color.white };
			tut.house3 = new Material { name = "wood", color = Color.yellow };
			tut.house4 = new Material { name = "stone", color = Color.gray };
			tut.house5 = new Material { name = "marble", color = Color.cyan };

			// Ground patches, meshed by MidpointDisplaceLandscape when the tutorial starts (17 x 10 x 17 units, scaled up).
			for (int i = 0; i < 3; i++)
			{
				var ground = Make("ground", "marken", new Vector3(-360f + 240f * i, -20f, 120f), typeof(MeshFilter), typeof(MeshRenderer), typeof(MidpointDisplaceLandscape));
				ground.transform.localScale = new Vector3(14f, 3f, 14f);
			}

			// The town: a 3 x 3 block of houses, the middle roof the tower's spot.
			for (int x = -1; x <= 1; x++)
				for (int z = -1; z <= 1; z++)
				{
					GameObject roof = Roof(new Vector3(20f * x, 0f, 20f * z));
					if (x == 0 && z == 0) tut.firsttarget = roof;
				}

			// The wildfire clusters: 3 x 3 roofs each, six of them the start points of one fire, far enough apart (more than the
			// 60 units a ball looks round) that each fire holds the majority of its own cluster, and more than 170 units from the
			// middle roof, beyond the largest reach of the tower built there (a sphere of radius up to 24, scaled 7).
			GameObject[] starts = new GameObject[12];
			for (int c = 0; c < 2; c++)
				for (int i = 0; i < 9; i++)
				{
					GameObject roof = Roof(new Vector3((c == 0 ? -100f : 100f) + 12f * (i % 3 - 1), 0f, 180f + 12f * (i / 3 - 1)));
					if (i < 6) starts[c * 6 + i] = roof;
				}
			tut.firestart1 = starts[0]; tut.firestart2 = starts[1]; tut.firestart3 = starts[2];
			tut.firestart4 = starts[3]; tut.firestart5 = starts[4]; tut.firestart6 = starts[5];
			tut.firestart21 = starts[6]; tut.firestart22 = starts[7]; tut.firestart23 = starts[8];
			tut.firestart24 = starts[9]; tut.firestart25 = starts[10]; tut.firestart26 = starts[11];

			// The water with the ferry, which carries a roof and loops through four moorings; its name follows it.
			Make("water", "water", new Vector3(0f, 0f, -90f), typeof(MeshRenderer)).transform.localScale = new Vector3(400f, 1f, 80f);
			GameObject boat = Make("ferry", "ferry", new Vector3(-120f, 2f, -90f), typeof(Mover), typeof(ferry));
			boat.GetComponent<Mover>().targets = Mover.Targets.Manual;
			Tile(boat.transform.position + new Vector3(0f, 6f, 0f), 8f, boat.transform);
			ferry f = boat.GetComponent<ferry>();
			f.taget1 = Make("mooring", "Untagged", new Vector3(120f, 2f, -90f)).transform;
			f.taget2 = Make("mooring", "Untagged", new Vector3(120f, 2f, -110f)).transform;
			f.taget3 = Make("mooring", "Untagged", new Vector3(-120f, 2f, -110f)).transform;
			f.taget4 = Make("mooring", "Untagged", new Vector3(-120f, 2f, -90f)).transform;
			tut.boat = boat;
			var label = Make("ferry name", "label", boat.transform.position + new Vector3(0f, 15f, 0f), typeof(TextMesh), typeof(movetext));
			label.GetComponent<TextMesh>().text = "Ferry";
			label.GetComponent<movetext>().target = boat.transform;
			label.GetComponent<movetext>().smoothTime = 1f;

			Components(new Vector3(60f, 0f, 60f), player.GetComponentInChildren<Camera>().transform);
		}

		/// <summary>A house with a single roof tile 22 units up; returns the tile.</summary>
		static GameObject Roof(Vector3 at) { return House(at, 22f, 1, emptyTile).GetComponentInChildren<tile>().gameObject; }
	}
}
