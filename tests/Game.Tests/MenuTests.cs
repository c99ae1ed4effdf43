/*
 * Tests the main menu end to end. Each test boots scene 0 through the private Boot, which writes
 * the given PlayerPrefs to a new temporary file, signs out of Play Games, points the room folder
 * at a directory named after that file, and then calls Harness.Boot. The test then drives the menu
 * with click, touch, drag, wait and key commands at fixed 1920x1080 positions. It checks the
 * printed screen text, the harness log, objects found by tag, PlayerPrefs and the loaded level.
 * At, FrontDot and OnGlobe turn scene objects into screen commands, so a test does not depend on
 * where the globe has turned.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The menu's jobs, through the menu scene the start builds and the start's commands.</summary>
	public class MenuTests
	{
		// Rects of the 1920x1080 menu, as `show` prints them.
		const string Settings = "click 200 90", Multiplayer = "click 200 190", Achievements = "click 200 290", Leaderboards = "click 200 380";
		/// <summary>
		/// Settings-panel controls. After pressing Swatch, the screen shows "Return" and no object
		/// tagged marken exists. DayNight and Vehicle are each pressed again later to toggle back
		/// or cycle on.
		/// </summary>
		const string Swatch = "click 20 50", DayNight = "click 300 720", MouseTouch = "click 300 630", Vehicle = "click 300 540";
		/// <summary>
		/// Multiplayer-panel controls. A second LogIn press signs out again, and Players, Level and
		/// RoomVehicle each cycle through values.
		/// </summary>
		const string LogIn = "click 1000 360", Players = "click 600 360", Level = "click 600 450", RoomVehicle = "click 600 540";
		/// <summary>
		/// Cancel leaves the room, after which RealTime.RoomId is null.
		/// </summary>
		const string QuickGame = "click 1000 450", Cancel = "click 1000 810";

		/// <summary>A menu started signed out, with these PlayerPrefs already saved (key, value pairs).</summary>
		static void Boot(params object[] prefs)
		{
			// GetTempFileName creates a new empty file on each call, so every boot reads only the
			// prefs given here.
			string file = Path.GetTempFileName();
			PlayerPrefs.Reset(file);
			// Values come in key, value pairs, and the value's type picks the setter. For example,
			// ("Level", 18) goes to SetInt, ("winTime", 1500f) to SetFloat and ("night", "True")
			// to SetString. Any other type fails its string cast, and an odd-length array runs
			// past its end.
			for (int i = 0; i < prefs.Length; i += 2)
				if (prefs[i + 1] is int n) PlayerPrefs.SetInt((string)prefs[i], n);
				else if (prefs[i + 1] is float f) PlayerPrefs.SetFloat((string)prefs[i], f);
				else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
			// Written to the file before Harness.Boot calls PlayerPrefs.Reset with the same file.
			PlayerPrefs.Save();
			PlayGamesPlatform.Instance.SignOut();
			// Each boot gets its own room folder, e.g. temp file tmp1A.tmp gives
			// menu-tests-tmp1A.tmp under the temp path.
			PlayGamesSettings.RoomFolder = Path.Combine(Path.GetTempPath(), "menu-tests-" + Path.GetFileName(file));
			Harness.Boot(0, file);
		}

		/// <summary>
		/// Looked up on each use, so after a second Boot in the same test it finds the new menu.
		/// </summary>
		static Menu TheMenu { get { return Object.FindObjectOfType<Menu>(); } }

		/// <summary>The colour the preview's model shows.</summary>
		static Color PreviewColour { get { return GameObject.FindWithTag("enemy").GetComponentInChildren<MeshRenderer>().sharedMaterial.color; } }

		/// <summary>The click or touch at an object's screen point.</summary>
		static string At(string command, GameObject target)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(target.transform.position);
			// WorldToScreenPoint counts y from the bottom while commands count from the top. At
			// height 1080, s.y = 300 becomes 780.
			return command + " " + Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(UnityEngine.Screen.height - s.y);
		}

		/// <summary>The level dot facing the camera most.</summary>
		static GameObject FrontDot() { return GameObject.FindGameObjectsWithTag("wayout").OrderBy(d => d.transform.position.z).First(); }

		/// <summary>A point on the middle row where the ray meets the globe itself, not a dot.</summary>
		static string OnGlobe(string command)
		{
			// Scans the middle row from x 700 to 1287 in steps of 13. It keeps the first ray whose
			// hit is tagged marken, so a dot in front of the globe is skipped. Row 540 is the same
			// from top or bottom at height 1080.
			for (int x = 700; x < 1300; x += 13)
				if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(x, 540f, 0f)), out RaycastHit hit) && hit.collider.gameObject.tag == "marken")
					return command + " " + x + " 540";
			// With no such point the caller passes null on to Harness.Do.
			return null;
		}

		[Fact]
		public void FirstRunGivesDefaultsAndLaterRunsRestoreEverySavedSetting()
		{
			// No prefs saved, as on a first run.
			Boot();
			Harness.Do(Settings, "wait 0.1");
			Assert.Contains("\"Control 100 % \"", Harness.Screen);
			Assert.Contains("\"Timelimit 2 min 0 seconds\"", Harness.Screen);
			Assert.Contains("\"4 Enemies\"", Harness.Screen);
			Assert.Equal("drone(Clone)", GameObject.FindWithTag("enemy").name);
			// Without saved r, g and b, the preview takes one of these seven colours. Colours are
			// compared through ToString.
			Color[] presets = { Color.blue, Color.cyan, Color.gray, Color.green, Color.magenta, Color.white, Color.yellow };
			Assert.Contains(PreviewColour.ToString(), presets.Select(c => c.ToString()));

			// "multiplayer" True signs the player in at start. The screen then maps saved values:
			// winPercentage 50 shows "Control 50 % ", winTime 1500 shows "No timelimit", enemies 5
			// shows "6 Enemies", and Level 18 shows "Chicago" in the multiplayer panel.
			Boot("r", 0.2f, "g", 0.4f, "b", 0.6f, "night", "True", "lowres", "True", "pie", "True", "simpleGraphics", "True",
				"mousecontrol", "True", "winPercentage", 50f, "winTime", 1500f, "enemies", 5f, "vehicle", "Spider", "multiplayer", "True", "Level", 18);
			Assert.Contains("\"Successfully authenticated\"", Harness.Screen);
			Assert.True(Social.localUser.authenticated);
			Assert.Equal("spider(Clone)", GameObject.FindWithTag("enemy").name);
			Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f).ToString(), PreviewColour.ToString());
			// Saved night True gives the globe its WorldatNight material at start.
			Assert.Equal("WorldatNight", GameObject.FindWithTag("marken").renderer.sharedMaterial.name);
			Harness.Do(Multiplayer);
			Assert.Contains("\"Chicago\"", Harness.Screen);
			Harness.Do(Settings, "wait 0.1");
			foreach (string text in new[] { "Control 50 % ", "No timelimit", "6 Enemies", "Night", "Mouse controls", "Spider" })
				Assert.Contains("\"" + text + "\"", Harness.Screen);
			// Tiles, graphics and the pie show nowhere: starting a level saves them as they came back.
			Harness.Do(Settings, "wait 0.1");
			Harness.Do(At("click", FrontDot()));
			foreach (string key in new[] { "lowres", "simpleGraphics", "pie" }) Assert.Equal("True", PlayerPrefs.GetString(key));
		}

		[Fact]
		public void SettingsPanelChangesTheRulesLooksAndColour()
		{
			Boot();
			Harness.Do(Swatch, "wait 0.1");
			Assert.Contains("\"Return\"", Harness.Screen);
			Assert.Null(GameObject.FindWithTag("marken"));
			// Rows at y 340, 520 and 700 set control, time limit and enemies. From the defaults
			// (100 %, 2 min, 4) these presses give 99 %, 1 min and 3.
			Harness.Do("click 1785 340", "click 1440 520", "click 1612 700", DayNight, MouseTouch);
			foreach (string text in new[] { "Control 99 % ", "Timelimit 1 min 0 seconds", "3 Enemies", "Night", "Mouse controls" })
				Assert.Contains("\"" + text + "\"", Harness.Screen);
			// One more press on each of the first two rows gives 33 % and no time limit.
			Harness.Do("click 1440 340", "click 1785 520");
			Assert.Contains("\"Control 33 % \"", Harness.Screen);
			Assert.Contains("\"No timelimit\"", Harness.Screen);
			// Starting from Drone, seven presses go through every vehicle and back to Drone. The
			// last check shows only one preview model exists after all of them.
			foreach (string name in new[] { "Global_Hawk", "Helicopter", "Spider", "Jetman", "Balloon", "Bird", "Drone" })
			{
				Harness.Do(Vehicle);
				Assert.Contains("\"" + name + "\"", Harness.Screen);
			}
			Assert.Single(GameObject.FindGameObjectsWithTag("enemy"));
			// One more press after the full cycle gives Global_Hawk. Click 620 220 then picks red,
			// which the picker, preview model and colour display texture must all show.
			Harness.Do(Vehicle, "click 620 220", "wait 0.1");
			Color picked = TheMenu.GetComponent<therealColorPicker>().SelectedColor;
			Assert.Equal(Color.red.ToString(), picked.ToString());
			Assert.Equal(picked.ToString(), PreviewColour.ToString());
			Assert.Equal("globalhawk(Clone)", GameObject.FindWithTag("enemy").name);
			Assert.Equal(picked.ToString(), TheMenu.txColorDisplay.GetPixel(0, 0).ToString());
			Harness.Do(Settings, "wait 0.1");
			Assert.Contains("\"Settings\"", Harness.Screen);
			// Opening Settings brings the globe back, still with the night material set by
			// DayNight above.
			Assert.Equal("WorldatNight", GameObject.FindWithTag("marken").renderer.sharedMaterial.name);
			// DayNight is pressed again between two Settings presses, which turns night off and
			// restores the "world" material.
			Harness.Do(Settings, DayNight, Settings, "wait 0.1");
			Assert.Equal("world", GameObject.FindWithTag("marken").renderer.sharedMaterial.name);
		}

		[Fact]
		public void ClickingALevelDotSavesTheSettingsShowsLoadingAndLoadsThatLevel()
		{
			Boot();
			// A tap on the settings' graphics area (row 10, no button) flips simple graphics, once; the multiplayer panel
			// opened and closed leaves the globe taking the next press.
			Harness.Do(Settings, "wait 0.1", "click 1090 900", Settings, Multiplayer, Multiplayer, "wait 0.1");
			GameObject dot = FrontDot();
			int level = dot.GetComponent<reddot>().level;
			Color colour = TheMenu.GetComponent<therealColorPicker>().SelectedColor;
			// The button is driven by hand so a frame can be checked while it is held. "Loading "
			// shows on press, and the level loads only after release. SetMouse takes y from the
			// bottom, so the command's y is flipped back.
			string[] click = At("click", dot).Split(' ');
			Input.SetMouse(new Vector2(float.Parse(click[1]), UnityEngine.Screen.height - float.Parse(click[2])));
			Input.PressButton(0);
			Engine.Frame();
			Assert.Contains("\"Loading \"", Harness.Screen);
			Input.ReleaseButton(0);
			Engine.Frame();
			Assert.Equal(level, Application.loadedLevel);
			// Starting a level saves the current settings. The defaults save winTime 120 (shown "2
			// min") and enemies 3 (shown "4 Enemies"), and the gray-area tap above left
			// simpleGraphics True.
			Assert.Equal(colour.r, PlayerPrefs.GetFloat("r"));
			Assert.Equal(colour.b, PlayerPrefs.GetFloat("b"));
			Assert.Equal(1f, PlayerPrefs.GetFloat("a"));
			Assert.Equal("False", PlayerPrefs.GetString("night"));
			Assert.Equal("True", PlayerPrefs.GetString("simpleGraphics"));
			Assert.Equal(100f, PlayerPrefs.GetFloat("winPercentage"));
			Assert.Equal(120f, PlayerPrefs.GetFloat("winTime"));
			Assert.Equal(3f, PlayerPrefs.GetFloat("enemies"));
			Assert.Equal("Drone", PlayerPrefs.GetString("vehicle"));
			Assert.Equal("False", PlayerPrefs.GetString("multiplayer"));
			// The analytics hit names the level number that was loaded.
			Assert.Contains("Analytics hit: screen " + level, Harness.Log);
		}

		[Fact]
		public void DoubleTapOnTheGlobeLoadsEarthAndADragSpinsIt()
		{
			Boot();
			Transform globe = GameObject.FindWithTag("marken").transform;
			float before = globe.rotation.eulerAngles.y;
			// A 400-pixel drag to the left across the middle, then one second of spin. DeltaAngle
			// handles wrap-around, e.g. 350 to 80 counts as 90 degrees.
			Harness.Do("drag 1500 540 1100 540", "wait 1");
			Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(before, globe.rotation.eulerAngles.y)), 60f, 180f);
			// Once the spin has slowed to a stop, one tap is not enough, a second within half a second is.
			Harness.Do("wait 8", OnGlobe("touch"));
			// One tap leaves the menu in scene 0.
			Assert.Equal(0, Application.loadedLevel);
			Harness.Do(OnGlobe("touch"));
			// A second tap within the time allowed loads level 20.
			Assert.Equal(20, Application.loadedLevel);
		}

		[Fact]
		public void LocalAchievementsShowDescriptionsMarksSharesAndLoadLevels()
		{
			// Emorelatourist True marks one achievement done (the "OK" at y 686.3). EremomelaO 427
			// shows as 42.7% and MasterBlaster 7 as the shot-down count.
			Boot("Emorelatourist", "True", "EremomelaO", 427f, "MasterBlaster", 7);
			Harness.Do(Achievements);
			Assert.Contains("label [441.6 686.3 345.6 81] \"OK\"", Harness.Screen);
			Assert.Contains("label [1593.6 596.3 345.6 81] \"42.7%\"", Harness.Screen);
			Assert.Contains("\"Enemies shot down:7\"", Harness.Screen);
			// No achievement for the row at y 326.3 is saved, so it has no "OK" mark.
			Assert.DoesNotContain("label [441.6 326.3 345.6 81] \"OK\"", Harness.Screen);
			// Clicking a row opens its description. The list of buildings below it changes every
			// five seconds.
			Harness.Do("click 700 720");
			Assert.Contains("\"Place a tower on top the buildings that corresponds to:\"", Harness.Screen);
			Harness.Do("wait 5");
			Assert.Contains("\"Trajan's column\"", Harness.Screen);
			Harness.Do("wait 5");
			Assert.Contains("\"Pantheon\"", Harness.Screen);
			// Clicking this achievement loads its level, chicago.
			Harness.Do("click 1450 370");
			Assert.Equal("chicago", Application.loadedLevelName);
		}

		[Fact]
		public void MultiplayerPanelSignsInCyclesAndAsksTheRoomForAGame()
		{
			Boot();
			Harness.Do(Multiplayer);
			Assert.Contains("\"Log in\"", Harness.Screen);
			Assert.DoesNotContain("Quick game", Harness.Screen);
			Assert.DoesNotContain("Leaderboards", Harness.Screen);
			// Signing in saves multiplayer True and shows Leaderboards and the sign-out button.
			Harness.Do(LogIn);
			Assert.Contains("\"Sign out\"", Harness.Screen);
			Assert.Contains("\"Leaderboards\"", Harness.Screen);
			Assert.Equal("True", PlayerPrefs.GetString("multiplayer"));
			Harness.Do(Players);
			Assert.Contains("\"3 players\"", Harness.Screen);
			// From the default of 2 players, the first press shows 3 and two more come round to 2
			// again.
			Harness.Do(Players, Players);
			Assert.Contains("\"2 players\"", Harness.Screen);
			Harness.Do(Level);
			Assert.Contains("\"Macchio_Picchu\"", Harness.Screen);
			Harness.Do(RoomVehicle);
			Assert.Contains("\"Global_Hawk\"", Harness.Screen);
			Harness.Do(QuickGame, "wait 0.2");
			Assert.Contains("\"Loading Macchio_Picchu 20%\"", Harness.Screen);
			Assert.Equal("Global_Hawk", PlayerPrefs.GetString("vehicle"));
			// The room's level choice, Macchio_Picchu, is level 10 in levelManager. Quick game
			// also saves the room's vehicle as the player's vehicle.
			Assert.Equal(10, levelManager.getInstance().getLevel());
			Assert.NotNull(PlayGamesPlatform.Instance.RealTime.RoomId);
			Harness.Do(Cancel);
			Assert.Null(PlayGamesPlatform.Instance.RealTime.RoomId);
			// LogIn now signs out and saves multiplayer False.
			Harness.Do(Multiplayer, LogIn);
			Assert.False(Social.localUser.authenticated);
			Assert.Contains("\"Log in\"", Harness.Screen);
			Assert.Equal("False", PlayerPrefs.GetString("multiplayer"));
		}

		[Fact]
		public void AnAutoAcceptedInvitationShowsTheRoomsLoadingLine()
		{
			// multiplayer True signs the player in at boot.
			Boot("winPercentage", 100f, "multiplayer", "True");
			// A second room client in the same room folder acts as the host that sends the
			// invitation.
			var host = new RoomClient("host", "Host", PlayGamesSettings.RoomFolder);
			host.CreateWithInvitationScreen(3, 3, 9, new MultiplayerListener());
			// The menu's handler is called directly with auto-accept set, as if Play Games had
			// delivered the invitation.
			TheMenu.OnInvitationReceived(new Invitation(host.RoomId), true);
			Harness.Do("wait 0.2");
			Assert.Contains("\"Loading  46.6", Harness.Screen);
			Assert.Contains("\"Cancel\"", Harness.Screen);
			Assert.Null(GameObject.FindWithTag("ad"));
			host.LeaveRoom();
		}

		[Fact]
		public void SignedInAchievementsReportEachStoredOneAndLeaderboardsOpen()
		{
			Boot("winPercentage", 100f, "multiplayer", "True", "Emorelatourist", "True", "BalticSub", "True");
			// Recorded achievements and scores are cleared, so the counts logged below come only
			// from this test.
			PlayGamesPlatform.Instance.Achievements.Clear();
			PlayGamesPlatform.Instance.Scores.Clear();
			Harness.Do(Achievements);
			Assert.Contains("Play Games: achievement ACHIEVEMENT_ID_TOURIST_ROME progress 100", Harness.Log);
			Assert.Contains("Play Games: achievements screen (2 reported)", Harness.Log);
			// Once reported, the stored value changes from "True" to "Reported".
			Assert.Equal("Reported", PlayerPrefs.GetString("Emorelatourist"));
			// Signed in, the local achievement list is not drawn.
			Assert.DoesNotContain("Enemies shot down", Harness.Screen);
			Harness.Do(Leaderboards);
			Assert.Contains("Play Games: leaderboards screen (0 reported)", Harness.Log);
		}

		[Fact]
		public void EscapeQuitsFromTheMainViewOnly()
		{
			Boot();
			// With the settings panel open, escape does not quit.
			Harness.Do(Settings, "wait 0.1", "key escape");
			Assert.False(Engine.quit);
			// The second Settings press returns to the main view, where escape quits.
			Harness.Do(Settings, "wait 0.1", "key escape");
			Assert.True(Engine.quit);
		}

		[Fact]
		public void TheBannerShowsAtMenuStartAndGoesWhenALevelStarts()
		{
			Boot();
			string[] start = { "Analytics: session started", "Analytics: screen \"Main Menu\" kept until dispatch" };
			// Exactly these two analytics lines, in this order, are logged by the menu start.
			Assert.Equal(start, Harness.Log.Where(l => l.StartsWith("Analytics")));
			string[] ads = Harness.Log.Where(l => l.StartsWith("Ads:")).ToArray();
			Assert.EndsWith("(SmartBanner, Bottom) created; no ads are fetched", ads[0]);
			// After the creation line, the banner is requested and shown empty, and nothing else
			// is logged for ads.
			Assert.Equal(new[] { "Ads: banner load requested, none fetched", "Ads: banner shown (empty)" }, ads.Skip(1));
			Harness.Do(At("touch", FrontDot()));
			Assert.Contains("Analytics hit: screen Main Menu", Harness.Log);
			// Starting a level destroys the banner, and no object tagged ad is left.
			Assert.Equal("Ads: banner destroyed", Harness.Log.Last(l => l.StartsWith("Ads:")));
			Assert.Null(GameObject.FindWithTag("ad"));
		}
	}
}
