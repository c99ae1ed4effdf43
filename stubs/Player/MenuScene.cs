// Stand-in for the game's menu scene: the camera, the globe with a level dot for each level, the preview spot, the menu with its
// colour picker, the ad with its analytics, and the level manager, wired as the scene's inspector fields were.
using UnityEngine;

namespace Player
{
	internal static partial class Scenes
	{
		/// <summary>The globe's radius; the camera (field of view 60) looks at it down the z axis from 110 units away.</summary>
		const float GlobeRadius = 40f;

		static partial void Menu()
		{
			Make("Main Camera", "MainCamera", new Vector3(0f, 0f, -110f), typeof(Camera));

			// The globe: a tap on it counts towards a double tap ("marken"), a tap on a dot ("wayout") opens the dot's level.
			var globe = Make("Globe", "marken", Vector3.zero, typeof(MeshRenderer), typeof(SphereCollider), typeof(menuCylinder));
			globe.GetComponent<SphereCollider>().radius = GlobeRadius;
			for (int level = 1; level < Names.Length; level++)
			{
				// Spread round the globe, a step of 47 degrees of longitude apart, in five bands of latitude.
				Quaternion at = Quaternion.Euler((level % 5 - 2) * 15f, level * 47f, 0f);
				var dot = Make("dot " + Names[level], "wayout", at * new Vector3(0f, 0f, -GlobeRadius), typeof(SphereCollider), typeof(reddot));
				dot.GetComponent<SphereCollider>().radius = 2f;
				dot.GetComponent<reddot>().level = level;
				dot.transform.parent = globe.transform;
			}

			// The preview spot: the menu puts the chosen vehicle here.
			Make("Preview", "babu", new Vector3(-1.9f, 16.8f, -66.7f));
			// The colour picker's plane, shown while the settings panel is open.
			Make("Colour picker", "colorPic", Vector3.zero, typeof(MeshRenderer));

			var menu = Make("Menu", "Untagged", Vector3.zero, typeof(therealColorPicker), typeof(Menu)).GetComponent<Menu>();
			menu.menuCylinder = globe;
			menu.dayEarth = Resources.Load("world") as Material;
			menu.nightEarth = Resources.Load("WorldatNight") as Material;
			menu.txtmultiplayer = new Texture2D(64, 64) { name = "multiplayer" };
			menu.txtachievements = new Texture2D(64, 64) { name = "achievements" };
			menu.txtleaderboard = new Texture2D(64, 64) { name = "leaderboard" };
			globe.GetComponent<menuCylinder>().plane = menu.gameObject;

			var ad = Make("Ad", "ad", Vector3.zero, typeof(GoogleAnalyticsV3), typeof(adController));
			ad.GetComponent<adController>().googleAnalytics = ad.GetComponent<GoogleAnalyticsV3>();

			Make("levelManager", "Untagged", Vector3.zero, typeof(levelManager));
		}
	}
}
