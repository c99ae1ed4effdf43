/*
 * Tests of the tutorial level, scene 21, run through the Harness. Every test first calls
 * BootLevel, which writes settings to a fresh prefs file, boots the scene with seed 1 and clicks
 * mid-screen. The test then sends click and wait commands, or topic-button clicks, and checks the
 * GUI labels and buttons, tagged scene objects and the log. Subtitle and ButtonText read
 * GUI.screen, finding a label by its vertical position and a button by its text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		// Topic buttons on the 1920 x 1080 screen.
		const string Controls = "click 480 135", Win = "click 480 243", Multi = "click 480 351", Interaction = "click 480 459",
			Settings = "click 480 567", Tower = "click 480 675", Wildfire = "click 480 783";

		/// <summary>Starts a level with the settings the menu saves when a level dot is clicked, these overriding (key, value pairs).</summary>
		internal static void BootLevel(int scene, int seed, params object[] prefs)
		{
			// A new temporary file per boot keeps one test's prefs from reaching the next.
			string file = Path.GetTempFileName();
			PlayerPrefs.Reset(file);
			// The overrides are appended after the defaults, so when a key repeats, its later
			// write wins: passing "winPercentage", 1f replaces the 100f.
			object[] all = new object[] { "r", 1f, "g", 0f, "b", 1f, "night", "False", "simpleGraphics", "False", "mousecontrol", "False",
				"winPercentage", 100f, "winTime", 120f, "enemies", 3f, "vehicle", "Drone", "multiplayer", "False" }.Concat(prefs).ToArray();
			// Entries are read as key/value pairs. A float value goes to SetFloat, and any other
			// value is cast to string, so values must be floats or strings.
			for (int i = 0; i < all.Length; i += 2)
				if (all[i + 1] is float f) PlayerPrefs.SetFloat((string)all[i], f);
				else PlayerPrefs.SetString((string)all[i], (string)all[i + 1]);
			// Saved before Boot, so the file already holds every value when the scene is started
			// from it.
			PlayerPrefs.Save();
			Harness.Boot(scene, file, seed);
			// The pointer rests mid-screen, where it turns nothing.
			Harness.Do("click 960 540");
		}

		/// <summary>
		/// Rows 837 and 945 are the two subtitle lines. First throws if no label sits at that
		/// height.
		/// </summary>
		static string Subtitle(float y) { return GUI.screen.First(i => i.kind == "label" && Mathf.Approximately(i.rect.y, y)).text; }

		static Color ButtonText(string text) { return GUI.screen.First(i => i.kind == "button" && i.text == text).style.normal.textColor; }

		/// <summary>
		/// Looked up on every use rather than cached, so it follows the object currently in the
		/// scene.
		/// </summary>
		static tutorial Tutorial { get { return Object.FindObjectOfType<tutorial>(); } }

		[Fact]
		public void TutorialStartsOnGeneratedGroundWithRandomHousesNoRivalsAndPromptAndNeverEnds()
		{
			BootLevel(21, 1, "winPercentage", 1f);
			GameObject player = GameObject.FindWithTag("Player");
			Assert.NotNull(player.GetComponent<tutorial>());
			Assert.NotNull(player.GetComponent<mouseTouch>());
			Material[] grounds = { Tutorial.ground1, Tutorial.ground2, Tutorial.ground3, Tutorial.ground4 };
			Material[] houses = { Tutorial.house1, Tutorial.house2, Tutorial.house3, Tutorial.house4, Tutorial.house5 };
			GameObject[] marken = GameObject.FindGameObjectsWithTag("marken");
			// Three generated ground pieces, each needing a real mesh and one of the four ground
			// materials.
			Assert.Equal(3, marken.Length);
			foreach (GameObject g in marken)
			{
				Mesh mesh = g.GetComponent<MeshFilter>().sharedMesh;
				Assert.True(mesh.vertices.Length > 0 && mesh.triangles.Length > 0);
				Assert.Contains(g.renderer.sharedMaterial, grounds);
			}
			var used = GameObject.FindGameObjectsWithTag("hus").Select(h => h.renderer.sharedMaterial).ToList();
			Assert.All(used, m => Assert.Contains(m, houses));
			// More than one distinct house material is taken as evidence that houses are chosen at
			// random.
			Assert.True(used.Distinct().Count() > 1);
			Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
			// Four enemy objects exist but stay inactive, so none carry the active "enemy" tag.
			Assert.Equal(4, Engine.objects.Count(g => g.GetComponent<enemy>() && !g.activeSelf));
			Assert.Equal("Pick a subject above ", Subtitle(837));
			// The boot asked for a 120 winTime, yet the tutorial's value is far larger, so the
			// time limit never ends the game.
			Assert.True(Object.FindObjectOfType<gameControl>().winTime > 17000);

			// One percent of the tiles would end a city level; the wildfire takes more, and play goes on.
			Harness.Do(Wildfire, "wait 11");
			Assert.False(Object.FindObjectOfType<gameControl>().winWindow);
			Assert.DoesNotContain("Game Over", Harness.Screen);
		}

		[Fact]
		public void EachTopicShowsItsLinesTwoAtATimeEveryFiveSecondsWithItsButtonInRed()
		{
			BootLevel(21, 1);
			var topics = new[] {
				(Controls, "Controls", "In the settings menu you can choose", "but by chosing 'mouse control'"),
				(Win, "How to Win", "In the settings menu you can set up a time limit", "A 'Game Over' text is displayed"),
				(Multi, "Multiplayer", "If you are logged into google+  clicking", "Picking a personal color in the"),
				(Interaction, "Interaction", "If a ball hits a rooftile the color", "If a ball is placed in an area"),
				(Settings, "Settings", "By clicking on settings in the main menu", "By clicking or sweeping in the colorarea"),
				(Tower, "Tower", "A tower blocks all your opponents", "You can't place anything on the tiles closest"),
				(Wildfire, "Wildfire", "A wildfire is triggered when a ball senses", "When two wildfires from different players meet") };
			foreach (var (click, button, first, third) in topics)
			{
				// The short wait lets the first pair of lines appear.
				Harness.Do(click, "wait 0.1");
				Assert.StartsWith(first, Subtitle(837));
				Assert.False(string.IsNullOrEmpty(Subtitle(945)));
				Assert.Equal(Color.red, ButtonText(button));
				Assert.All(topics.Where(t => t.Item2 != button), t => Assert.Equal(Color.yellow, ButtonText(t.Item2)));
				// At 4.9 seconds the first pair is still up. By 5.1 seconds the second pair has
				// replaced it, and it starts with the topic's third line.
				Harness.Do("wait 4.8");
				Assert.StartsWith(first, Subtitle(837));
				Harness.Do("wait 0.2");
				Assert.StartsWith(third, Subtitle(837));
			}
		}

		[Fact]
		public void TheLongestTopicRunsThroughAllItsPairsAndEndsBlankWithoutAnError()
		{
			BootLevel(21, 1);
			// At five seconds per pair, 52 seconds falls inside the pair shown from 50 seconds,
			// whose second row is checked.
			Harness.Do(Interaction, "wait 52");
			Assert.StartsWith("Generally high buildings", Subtitle(945));
			Harness.Do("wait 10");
			// Concatenating both rows checks that each one is empty.
			Assert.Equal("", Subtitle(837) + Subtitle(945));
			Assert.DoesNotContain(Harness.Log, l => l.Contains("Exception"));
		}

		[Fact]
		public void TowerBuildsATowerInThePlayersColourAtTheFirstTarget()
		{
			BootLevel(21, 1);
			Assert.Empty(GameObject.FindGameObjectsWithTag("minaret"));
			Harness.Do(Tower, "wait 0.1");
			GameObject tower = GameObject.FindWithTag("minaret");
			// The tower stands one unit above the first target.
			Assert.Equal(Tutorial.firsttarget.transform.position + new Vector3(0f, 1f, 0f), tower.transform.position);
			Assert.Equal(Color.green, tower.GetComponentInChildren<Light>().color);
			Assert.Equal(Color.green, tower.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.color);
		}

		[Fact]
		public void WildfireDropsTwoGroupsOfSixBallsInTwoColoursThatSpread()
		{
			BootLevel(21, 1);
			Harness.Do(Wildfire, "wait 0.1");
			// Balls are grouped by material colour text, giving one group per colour.
			var colours = GameObject.FindGameObjectsWithTag("markingball").GroupBy(b => b.renderer.sharedMaterial.color.ToString()).ToArray();
			Assert.Equal(2, colours.Length);
			Assert.All(colours, c => Assert.Equal(6, c.Count()));
			Harness.Do("wait 11");
			GameObject[] tiles = GameObject.FindGameObjectsWithTag("tak");
			foreach (var c in colours)
				Assert.True(tiles.Count(t => t.GetComponent<tile>().controlledBy == c.Key) > 6, c.Key + " did not spread");
		}
	}
}
