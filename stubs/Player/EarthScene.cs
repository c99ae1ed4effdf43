// Stand-in for the game's globe scene (level 20, "earth"): the turning planet ("marken") with small cities on it, each a ring of
// roofs round a hall that opens its own level when the player's missile hits it, and spawn points round the planet.
using UnityEngine;

namespace Player
{
	internal static partial class Scenes
	{
		/// <summary>The planet's radius; the spawn points stand 500 units out and 150 up, facing its centre and looking down over the
		/// city below them, each within a rival's scout range (500) of three cities.</summary>
		const float PlanetRadius = 300f;

		static partial void Earth()
		{
			Level(10f, 100f, 700f, new Vector3(0f, 150f, -500f), new Vector3(500f, 150f, 0f), new Vector3(0f, 150f, 500f), new Vector3(-500f, 150f, 0f));
			GameObject planet = Make("earth", "marken", Vector3.zero, typeof(MeshRenderer), typeof(SphereCollider), typeof(earthGravity));
			planet.GetComponent<SphereCollider>().radius = PlanetRadius;
			planet.GetComponent<MeshRenderer>().sharedMaterial = Resources.Load("world") as Material;

			// Eight cities, one for each of the first eight levels, round the planet at 25 degrees north and south; their
			// roofs are worth 25, the value rivals scout for.
			for (int level = 1; level <= 8; level++)
			{
				Vector3 at = Quaternion.Euler(level % 2 == 0 ? 25f : -25f, level * 45f, 0f) * new Vector3(0f, 0f, -PlanetRadius);
				GameObject city = Make(Names[level], "Untagged", at, typeof(SphereCollider), typeof(adjustCities), typeof(levelTransfer));
				city.GetComponent<SphereCollider>().radius = 6f;
				city.GetComponent<levelTransfer>().level = level;
				city.transform.parent = planet.transform;
				for (int i = 0; i < 9; i++)
					if (i != 4) House(at + new Vector3(17f * (i % 3 - 1), 0f, 17f * (i / 3 - 1)), 12f, 1, emptyTile, 25).transform.parent = city.transform;
			}
		}
	}
}
