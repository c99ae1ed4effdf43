using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The city levels' jobs, each started as the start does and driven with its commands.</summary>
	public class CityTests
	{
		const string Blue = "RGBA(0.000, 0.000, 1.000, 1.000)";
		const int Berlin = 6;

		/// <summary>Starts a level with the menu's default settings (mouse control, blue) changed by "key=value" pairs.</summary>
		static void Level(int level, params string[] settings) { Level(level, 1, settings); }

		static void Level(int level, int seed, params string[] settings)
		{
			var values = new Dictionary<string, string> {
				{ "winPercentage", "100" }, { "winTime", "120" }, { "enemies", "3" }, { "r", "0" }, { "g", "0" }, { "b", "1" },
				{ "mousecontrol", "True" }, { "night", "False" }, { "lowres", "False" }, { "simpleGraphics", "False" } };
			// Each setting must hold an '='; anything after a second '=' is dropped.
			foreach (string s in settings) values[s.Split('=')[0]] = s.Split('=')[1];
			// Every call overwrites this one file before booting.
			string file = Path.Combine(Path.GetTempPath(), "city-test.prefs");
			// A value whose first character is a digit is written as a float, any other as a
			// string, so "True" and "-1" both go in as strings and an empty value throws.
			File.WriteAllLines(file, values.Select(v => (char.IsDigit(v.Value[0]) ? "float" : "string") + "\t" + v.Key + "\t" + v.Value));
			Harness.Boot(level, file, seed);
		}

		/// <summary>Takes the rivals off the board, for jobs that are the player's alone.</summary>
		static void Calm()
		{
			foreach (GameObject r in GameObject.FindGameObjectsWithTag("enemy")) r.SetActive(false);
		}

		static gameControl Game { get { return Object.FindObjectOfType<gameControl>(); } }
		static mouseTouch Player { get { return Object.FindObjectOfType<mouseTouch>(); } }
		static GameObject[] Tiles { get { return GameObject.FindGameObjectsWithTag("tak"); } }
		/// <summary>
		/// Throws if no roof has that id: only 55 to 80 percent of the ids are on the board.
		/// </summary>
		static GameObject Tile(int id) { return Tiles.First(t => t.GetComponent<tile>().id == id); }
		static GameObject[] Named(string name) { return Engine.Active().Where(g => g.name == name).ToArray(); }

		static Vector2 Screen(GameObject go)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
			// The y axis is flipped so points count from the top left, as clicks do.
			return new Vector2(s.x, UnityEngine.Screen.height - s.y);
		}

		/// <summary>A tile on screen, nearest the point given (from the top left).</summary>
		static GameObject Near(float x, float y)
		{
			// On a tie the first roof in Tiles order is taken.
			return Tiles.OrderBy(t => (Screen(t) - new Vector2(x, y)).sqrMagnitude).First();
		}

		/// <summary>A click on a roof. On the screen's edge bands the camera turns in that frame before the tap is taken, so the
		/// player aims through the turned camera; then the pointer leaves the edge.</summary>
		static void Tap(GameObject go, string button = "")
		{
			Transform cam = Camera.main.transform;
			// The turn is applied only to find where the roof will be once the game turns the
			// camera in that frame. The rotation is then put back so the game makes the turn
			// itself and it is not counted twice.
			Quaternion was = cam.rotation;
			Vector2 p = Screen(go);
			// Yaw turns about the world's up axis and only in the upper half; pitch turns about
			// the camera's own axis.
			if (p.y < 540f && p.x < 240f) cam.Rotate(0f, -20f * Time.deltaTime, 0f, Space.World);
			if (p.y < 540f && p.x > 1680f) cam.Rotate(0f, 20f * Time.deltaTime, 0f, Space.World);
			if (p.y < 135f) cam.Rotate(-6f * Time.deltaTime, 0f, 0f);
			if (p.y > 945f) cam.Rotate(6f * Time.deltaTime, 0f, 0f);
			p = Screen(go);
			cam.rotation = was;
			Assert.InRange(p.x, 0, UnityEngine.Screen.width);
			Assert.InRange(p.y, 0, UnityEngine.Screen.height);
			Harness.Do("click " + p.x + " " + p.y + " " + button);
			// Back to the middle, so later frames do not keep turning the camera.
			Input.SetMouse(new Vector2(960f, 540f));
		}

		/// <summary>Lets game time pass at once, so waits in coroutines end without running the frames between.</summary>
		static void Skip(float seconds)
		{
			// Coroutine waits measured against Time.time end on the next short step.
			Time.time += seconds;
			Harness.Do("wait 0.04");
		}

		static string Owner(GameObject t) { return t.GetComponent<tile>().controlledBy; }

		[Fact]
		public void LevelStartNumbersTilesSpawnsRivalsAndFollowsSettings()
		{
			Level(Berlin, "enemies=2", "night=True", "lowres=True");
			int total = Game.totalTiles;
			Assert.Equal(1584, total);
			int[] ids = Tiles.Select(t => t.GetComponent<tile>().id).ToArray();
			Assert.InRange(ids.Length, total * 0.55, total * 0.8);
			Assert.Equal(ids.Length, ids.Distinct().Count());
			Assert.All(ids, id => Assert.InRange(id, 0, total - 1));
			Assert.Contains(RenderSettings.skybox.name, new[] { "Dawndusk", "Eerie", "MoonShine" });
			Assert.Equal(Color.cyan, GameObject.FindGameObjectWithTag("sun").light.color);
			Assert.True(RenderSettings.fog);
			Assert.Single(Named("nightwaterfine(Clone)"));
			Assert.Empty(Named("daywaterfine(Clone)"));

			Harness.Do("wait 3");
			GameObject[] rivals = GameObject.FindGameObjectsWithTag("enemy");
			Assert.Equal(3, rivals.Length);
			Assert.Equal(3, rivals.Select(r => r.GetComponent<enemy>().gamerColor.ToString()).Distinct().Count());
			Assert.All(rivals, r => Assert.Equal(r.GetComponent<enemy>().gamerColor, r.GetComponentInChildren<MeshRenderer>().material.color));
			Assert.All(rivals, r => Assert.Contains(Tiles, t => t.transform.position == r.GetComponent<Mover>().targetPosition));
			// 116 s of the 120 are left after the boot and the 3 s wait.
			Assert.Contains("\"1 : 56\"", Harness.Screen);
			int credits = Game.availableBalls;
			Assert.Contains("\"" + credits + "\"", Harness.Screen);
			Harness.Do("wait 2");
			Assert.True(Game.availableBalls > credits);
			Assert.Contains("\"" + Game.availableBalls + "\"", Harness.Screen);

			Level(Berlin);
			Assert.Equal(1584, Tiles.Length);
			Assert.Contains(RenderSettings.skybox.name, new[] { "Overcast1", "Overcast2", "Sunny1" });
			Assert.Equal(Color.white, GameObject.FindGameObjectWithTag("sun").light.color);
			Assert.Single(Named("daywaterfine(Clone)"));
			Assert.Empty(Named("nightwaterfine(Clone)"));

			// A time limit out of the menu's range falls back to a one-minute day game to a third of the tiles.
			Level(Berlin, "winTime=5000", "night=True");
			// winPercentage holds a tile count: 1584 * 33 / 100 = 522 in integer division.
			Assert.Equal(1584 * 33 / 100, Game.winPercentage);
			Assert.False(Game.night);
			Assert.Contains("\"0 : 59\"", Harness.Screen);
		}

		[Fact]
		public void ClaimTapCostsTwoCreditsAndColoursTheTile()
		{
			Level(Berlin);
			Calm();
			Harness.Do("wait 0.5");
			GameObject roof = Near(960, 540);
			int credits = Game.availableBalls;
			Tap(roof);
			// One credit may come in during the same frame, so the cost shows as 1 or 2.
			Assert.InRange(Game.availableBalls, credits - 2, credits - 1);
			Assert.Contains(Named("marking"), b => b.renderer.material.color.ToString() == Blue
				&& Vector3.Distance(b.transform.position, roof.transform.position) < 20f);
			Harness.Do("wait 1");
			Assert.Equal(Blue, Owner(roof));
			Assert.Equal(Blue, roof.renderer.material.color.ToString());
			Assert.True(Game.playerColorCount[Blue] >= 1);

			Harness.Do("wait 0.5");
			Game.availableBalls = 0;
			Tap(Near(700, 600));
			Assert.Contains("Not enough credits", Harness.Screen);
			Assert.True(Game.blink);
		}

		[Fact]
		public void WildfireClaimsAroundAMajorityContestsAndPoolsBalls()
		{
			Level(Berlin);
			Calm();
			Harness.Do("wait 0.5");
			GameObject roof = Near(960, 540);
			// Everything within the ball's reach is the player's but for two tiles.
			GameObject[] around = Tiles.Where(t => Vector3.Distance(t.transform.position, roof.transform.position) < 80f).ToArray();
			// The two roofs nearest the tapped one stay unclaimed; the rest around it are painted
			// blue.
			GameObject[] left = around.Where(t => t != roof).OrderBy(t => Vector3.Distance(t.transform.position, roof.transform.position)).Take(2).ToArray();
			foreach (GameObject t in around.Except(left).Where(t => t != roof)) Game.changeTileColor(t, Color.blue);
			Tap(roof);
			Harness.Do("wait 1");
			GameObject ball = Named("marking").First(b => Vector3.Distance(b.transform.position, roof.transform.position) < 20f);
			// After 1 s neither is claimed yet; after 4.5 s more, at least one is.
			Assert.Equal(2, left.Count(t => Owner(t) != Blue));
			Harness.Do("wait 4.5");
			Assert.True(left.Count(t => Owner(t) == Blue) >= 1);

			// A rival's ball where the player's lands: the two contest and end in one colour.
			Color rival = Game.playerColors[1];
			GameObject other = Near(700, 500);
			// addSphere takes foreginColor, so this ball is the rival's.
			Player.foreginColor = rival;
			Player.addSphere(other);
			Harness.Do("wait 0.6");
			Tap(other);
			Harness.Do("wait 0.2");
			GameObject[] pair = Named("marking").Where(b => Vector3.Distance(b.transform.position, other.transform.position) < 25f).ToArray();
			Assert.True(pair.Length >= 2);
			Assert.Single(pair.Select(b => b.renderer.material.color.ToString()).Distinct());

			// About 12 s after the ball landed it is still there; about 23 s after, it is gone.
			Skip(6);
			Assert.True(ball.activeSelf);
			Skip(11);
			Assert.False(ball.activeSelf);
		}

		[Fact]
		public void ModeButtonCyclesAndTowersAndTrapsWork()
		{
			Level(Berlin);
			Calm();
			Harness.Do("wait 0.5");
			Assert.Contains("\"claim\"", Harness.Screen);
			// A mouse click on the mode button takes the next mode, as the return key does.
			Harness.Do("click 1792 577");
			Assert.Contains("\"tower\"", Harness.Screen);

			Game.availableBalls = 100;
			GameObject roof = Near(960, 540);
			Tap(roof);
			GameObject tower = Named("minaret").Single();
			Assert.Equal(roof.transform.position + new Vector3(0f, 1f, 0f), tower.transform.position);
			Assert.Equal(Blue, tower.GetComponentInChildren<Light>().color.ToString());
			Assert.Equal(2, tower.layer);
			// The tower costs the level's build cost, 9 to 11 (one credit may come in meanwhile).
			Assert.InRange(Game.availableBalls, 89, 92);

			// A rival's tower blocks the player's placing within its reach.
			GameObject far = Near(500, 400);
			Player.foreginColor = Color.red;
			Player.gameObject.SendMessage("buildMosque", far.transform.position);
			Tap(Near(520, 420));
			Assert.Contains("Access blocked by tower", Harness.Screen);
			Assert.Single(Named("towerExtent"));

			Harness.Do("key return");
			Assert.Contains("\"spidertx\"", Harness.Screen);
			GameObject trap = Near(1300, 600);
			int credits = Game.availableBalls;
			Tap(trap);
			Assert.True(trap.GetComponent<tile>().mine);
			Assert.Equal(Color.white, trap.renderer.material.color);
			// The trap costs 4 or 5 credits.
			Assert.InRange(Game.availableBalls, credits - 5, credits - 4);
			Harness.Do("wait 1.1");
			// The trap roof is white for about a second only.
			Assert.NotEqual(Color.white, trap.renderer.material.color);

			Harness.Do("key return", "wait 0.5");
			Assert.Contains("\"claim\"", Harness.Screen);
			credits = Game.availableBalls;
			Tap(trap);
			Assert.Contains("Bitten by spider", Harness.Screen);
			// A bite costs 21 or 22 credits.
			Assert.InRange(Game.availableBalls, credits - 22, credits - 21);
			Assert.False(Player.displayControls);
			GameObject spider = Named("spider(Clone)").Single();
			Assert.False(spider.GetComponent<enemy>().enabled);
			Assert.Equal(Camera.main.transform.position, spider.GetComponent<Mover>().targetPosition);
			Skip(10);
			Assert.True(Player.displayControls);
			Assert.Empty(Named("spider(Clone)"));

			// The tower is about 26 s old here and about 37 s old at the next check.
			Skip(14);
			Assert.True(tower.activeSelf);
			Skip(11);
			Assert.False(tower.activeSelf);
		}

		[Fact]
		public void MissileFliesSteersAndBlowsUpWhereItHits()
		{
			Level(Berlin);
			Calm();
			Harness.Do("wait 0.5");
			Game.availableBalls = 50;
			Harness.Do("click 960 540 right");
			GameObject missile = Named("Cannonball 1(Clone)").Single();
			// From 50 credits, 42 to 47 means a cost of 3 to 8.
			Assert.InRange(Game.availableBalls, 42, 47);
			Assert.InRange(missile.rigidbody.velocity.magnitude, 70f, 125f);
			Assert.True(missile.GetComponent<ProjectileJoystick>().enabled);

			// The joystick, low on the right, pushes the missile sideways.
			Harness.Do("drag 1680 796 1780 796");
			// A sideways push shows up as positive x in the missile's own frame.
			Assert.True(missile.transform.InverseTransformDirection(missile.rigidbody.velocity).x > 0.3f);
			// At most 10 s; the loop ends once the missile is destroyed, since a destroyed object
			// converts to false.
			for (int i = 0; i < 20 && missile; i++) Harness.Do("wait 0.5");
			Assert.False(missile);
			Assert.NotEmpty(Named("Explosion(Clone)"));
			Assert.NotEmpty(Named("debris"));
			Assert.Contains(Tiles, t => t.rigidbody);
			Assert.Contains(GameObject.FindGameObjectsWithTag("hus"), h => h.rigidbody);
		}

		static void ShootAt(GameObject target)
		{
			Transform cam = Camera.main.transform;
			Vector3 was = target.transform.position;
			// 40 units ahead of the camera's centre, so a click in the middle hits it; it is put
			// back afterwards.
			Place(target, cam.position + cam.forward * 40f);
			Harness.Do("click 960 540 right");
			for (int i = 0; i < 10 && Named("Cannonball 1(Clone)").Any(); i++) Harness.Do("wait 0.2");
			Place(target, was);
			Harness.Do("wait 1");
		}

		/// <summary>Puts an object somewhere; a rival is told to stay there.</summary>
		static void Place(GameObject go, Vector3 at)
		{
			go.transform.position = at;
			// The Mover's target moves too, or the rival would head back to its old one.
			if (go.GetComponent<Mover>()) go.GetComponent<Mover>().targetPosition = at;
		}

		[Fact]
		public void MissileFreezesAndCountsARivalAndSparksATower()
		{
			Level(Berlin, "enemies=0");
			Harness.Do("wait 0.5");
			Game.availableBalls = 50;
			GameObject rival = GameObject.FindGameObjectWithTag("enemy");
			// Manual keeps the rival at the targets it is given instead of new ones of its own.
			rival.GetComponent<Mover>().targets = Mover.Targets.Manual;
			ShootAt(rival);
			Assert.False(rival.GetComponent<Mover>().enabled);
			Assert.Equal(1, Player.enemiesShot);
			Skip(10);
			Assert.True(rival.GetComponent<Mover>().enabled);

			Player.foreginColor = Color.red;
			Player.gameObject.SendMessage("buildMosque", Near(960, 700).transform.position);
			GameObject tower = Named("minaret").Single();
			float reach = tower.GetComponent<SphereCollider>().radius;
			// The tower sits 30 units beyond its scaled reach, so the camera is outside the sphere
			// when it fires.
			tower.transform.position = Camera.main.transform.position + Camera.main.transform.forward * (reach * tower.transform.localScale.x + 30f);
			Harness.Do("click 960 540 right");
			for (int i = 0; i < 10 && Named("Cannonball 1(Clone)").Any(); i++) Harness.Do("wait 0.2");
			// The hit halves the tower's reach.
			Assert.Equal(reach / 2f, tower.GetComponent<SphereCollider>().radius);
			Assert.Contains(Named("towerExtent(Clone)"), s => s.renderer.material.name == "spark");
		}

		[Fact]
		public void CameraMovesWithinLimitsTurnsAtEdgesAndDrives()
		{
			Level(Berlin);
			Calm();
			Transform cam = Camera.main.transform, player = Player.transform;
			float y = cam.position.y;
			Harness.Do("scroll 1");
			Assert.True(cam.position.y > y);
			Harness.Do("scroll -1", "scroll -1");
			Assert.True(cam.position.y < y);
			// 150 presses are enough to reach the ceiling; the camera ends within 20 units below
			// it.
			for (int i = 0; i < 150; i++) Harness.Do("key page up");
			Assert.InRange(cam.position.y, Player.cameraHeigtMax - 20f, Player.cameraHeigtMax);

			Vector3 at = player.position;
			Harness.Do("key left");
			// One key press moves the player 10 units, to three decimal places.
			Assert.Equal(10f, Vector3.Distance(at, player.position), 3);
			at = player.position;
			Harness.Do("click 960 540 middle");
			Assert.InRange(Vector3.Distance(at, player.position), 1f, 20f);

			float yaw = cam.eulerAngles.y;
			// A click high in the left band turns the camera for 1 s at 20 degrees per second,
			// about -20 degrees.
			Harness.Do("click 50 300", "wait 1", "click 960 540");
			Assert.InRange(Mathf.DeltaAngle(yaw, cam.eulerAngles.y), -25f, -15f);
		}

		[Fact]
		public void RivalsSwitchModesAndActWhereTheyTouchRoofs()
		{
			Level(Berlin, "enemies=0");
			Harness.Do("wait 0.5");
			GameObject rival = GameObject.FindGameObjectWithTag("enemy");
			string colour = rival.GetComponent<enemy>().gamerColor.ToString();
			// Every eighth of the first 1200 roofs: 150 touches, 0.07 s each, 5 units above the
			// roof.
			foreach (GameObject t in Tiles.Take(1200).Where((t, i) => i % 8 == 0))
			{
				Place(rival, t.transform.position + new Vector3(0f, 5f, 0f));
				Harness.Do("wait 0.07");
			}
			Assert.Contains(Named("marking"), b => b.renderer.material.color.ToString() == colour);
			Assert.Contains(Named("minaret"), m => m.GetComponentInChildren<Light>().color.ToString() == colour);
			GameObject trap = Tiles.First(t => t.GetComponent<tile>().mine);
			// Lifting the rival away first makes the landing on the trap a fresh touch.
			Place(rival, new Vector3(0f, 300f, 0f));
			Harness.Do("wait 0.07");
			Place(rival, trap.transform.position + new Vector3(0f, 5f, 0f));
			Harness.Do("wait 0.07");
			Assert.False(trap.GetComponent<tile>().mine);
			Assert.False(rival.GetComponent<Mover>().enabled);

			// Every 20 to 40 s a new mode: aggressive and defensive play steer the rival by hand.
			bool switched = false;
			// At most 160 s, four of the longest 40 s periods.
			for (int i = 0; i < 4 && !switched; i++)
			{
				Skip(40);
				switched = rival.GetComponent<Mover>().targets == Mover.Targets.Manual;
			}
			Assert.True(switched);
		}

		[Fact]
		public void DefensiveRivalBuildsTowersCloseby()
		{
			Level(Berlin, "enemies=0");
			Harness.Do("wait 0.5");
			GameObject rival = GameObject.FindGameObjectWithTag("enemy");
			string colour = rival.GetComponent<enemy>().gamerColor.ToString();
			rival.SendMessage("defensive");
			Skip(2);
			Assert.Contains(Named("minaret"), m => m.GetComponentInChildren<Light>().color.ToString() == colour);

			// A rival whose scout found no valuable roof (far out of town) keeps its place through a defensive turn.
			var lone = (GameObject)Object.Instantiate(Resources.Load("drone"), new Vector3(5000f, 30f, 5000f), Quaternion.identity);
			Harness.Do("wait 0.1");
			lone.SendMessage("defensive");
			Skip(2);
			Skip(2);
			Skip(2);
			Assert.DoesNotContain(Harness.Log, l => l.Contains("Exception"));
		}

		[Fact]
		public void AContestGoesToTheColourWithMoreBallsAndRoofsAround()
		{
			Level(Berlin);
			Calm();
			Harness.Do("wait 0.5");
			GameObject roof = Near(960, 540);
			Color rival = Game.playerColors[1];
			GameObject[] around = Tiles.Where(t => Vector3.Distance(t.transform.position, roof.transform.position) < 70f).ToArray();
			// Alternating colours leave the two with as many roofs around, give or take one.
			for (int i = 0; i < around.Length; i++) Game.changeTileColor(around[i], i % 2 == 0 ? Color.blue : rival);
			// One ball of the player's hits one of three of the rival's, amid as many roofs of each.
			Player.foreginColor = Color.blue;
			Player.addSphere(roof);
			Player.foreginColor = rival;
			for (int i = 0; i < 3; i++) Player.addSphere(roof);
			GameObject[] balls = Named("marking");
			// The collision is delivered by hand instead of waiting for physics.
			balls[0].SendMessage("OnCollisionEnter", new Collision { collider = balls[1].GetComponent<Collider>() });
			// Three balls against one: every ball ends in the rival's colour.
			Assert.All(balls, b => Assert.Equal(rival.ToString(), b.renderer.material.color.ToString()));
		}

		[Fact]
		public void GameOverShowsSharesAndItsButtonsWork()
		{
			// 1 % of 1584 is 15 tiles, so the 16 roofs each side gets below pass it.
			Level(Berlin, "winPercentage=1");
			Calm();
			Harness.Do("wait 0.5");
			// The player and the first rival pass the win count together: the round ends once.
			foreach (GameObject t in Tiles.Take(16)) Game.changeTileColor(t, Color.blue);
			foreach (GameObject t in Tiles.Skip(16).Take(16)) Game.changeTileColor(t, Game.playerColors[1]);
			// Every other rival gets one unowned roof, so each colour has a share on the game-over
			// screen.
			foreach (Color rival in Game.playerColors.Skip(1))
				Game.changeTileColor(Tiles.Skip(100).First(t => Owner(t) == ""), rival);
			// A trap makes one of the player's roofs white for a moment, and the player takes it again; then a ball on the
			// player's roofs is recoloured, as a contest does, and claims no more for the player.
			Harness.Do("key return", "key return");
			Tap(Tiles[5]);
			Game.changeTileColor(Tiles[5], Color.blue);
			Harness.Do("key return");
			Tap(Tiles[15]);
			// Recolouring the ball by hand stands in for a lost contest.
			Named("marking").Single().renderer.material.color = Game.playerColors[1];
			Player.enemiesShot = 2;
			Harness.Do("wait 5");
			string screen = Harness.Screen;
			Assert.Contains("\"Game Over\"", screen);
			// 16 / 1584 = 1.01 %, shown as " 1.0 %".
			Assert.Contains("\" 1.0 %\"", screen);
			Assert.Contains("Enemy total:", screen);
			Assert.Contains("\"Main menu\"", screen);
			Assert.Contains("\"Restart\"", screen);
			Harness.Do("wait 5");
			Assert.Equal(2, PlayerPrefs.GetInt("MasterBlaster"));
			// Each share is that of the roofs in its colour.
			Assert.Equal(Tiles.GroupBy(t => t.renderer.material.color).Where(c => c.Key != Game.emptyColor.color)
				.Select(c => " " + (c.Count() * 100f / Tiles.Length).ToString("0.0") + " %").OrderBy(s => s),
				GUI.screen.Where(i => i.kind == "label" && i.text.EndsWith(" %") && !i.text.StartsWith("Enemy")).Select(i => i.text).OrderBy(s => s));

			// Restart reloads the same level with the colour counts reset.
			Harness.Do("click 1839 1039", "wait 0.1");
			Assert.Equal(Berlin, Application.loadedLevel);
			Assert.DoesNotContain("Game Over", Harness.Screen);
			Assert.Equal(0, Game.playerColorCount.GetValueOrDefault(Blue));

			Level(Berlin, "winPercentage=1");
			Harness.Do("wait 0.5");
			foreach (GameObject t in Tiles.Take(16)) Game.changeTileColor(t, Color.blue);
			// The bottom-left button goes to the main menu, level 0.
			Harness.Do("wait 5", "click 60 1039", "wait 0.1");
			Assert.Equal(0, Application.loadedLevel);
		}

		[Fact]
		public void OneMinuteStoresABetterShareAsTheLevelsHighscore()
		{
			Level(Berlin);
			Calm();
			Harness.Do("wait 0.5");
			foreach (GameObject t in Tiles.Take(40)) Game.changeTileColor(t, Color.blue);
			Skip(60);
			Assert.Contains("New highscore 2.5%", Harness.Screen);
			// The stored value is ten times the share: 40 / 1584 = 2.525 %, shown as 2.5% and
			// saved as 25.25.
			Assert.Equal(25.25f, PlayerPrefs.GetFloat("StarlinO"), 2);
			Harness.Do("key escape", "wait 0.5", "click 242 296", "wait 0.2");
			Assert.Contains("\"2.5%\"", Harness.Screen);

			// A worse share leaves the saved one.
			Level(Berlin);
			// Set after the boot but before the minute ends, so 300 is the value this round is
			// compared against.
			PlayerPrefs.SetFloat("StarlinO", 300f);
			Harness.Do("wait 0.5");
			foreach (GameObject t in Tiles.Take(40)) Game.changeTileColor(t, Color.blue);
			Skip(60);
			Assert.DoesNotContain("New highscore", Harness.Screen);
			Assert.Equal(300f, PlayerPrefs.GetFloat("StarlinO"));
		}

		/// <summary>On screen and off the controls at the sides.</summary>
		static bool Clear(Vector2 p)
		{
			// Keeps out the left strip, the right one with the mode button, and the lower corners
			// that hold the controls.
			return p.x > 100 && p.x < 1720 && p.y > 5 && p.y < 1075 && !(p.y > 720 && (p.x < 390 || p.x > 1530));
		}

		/// <summary>Towers on the roofs of those ids, among the given ones, that the player sees.</summary>
		static void Towers(int level, int[] ids, int count = 4, int seed = 7)
		{
			Level(level, seed, "enemies=0");
			Calm();
			// One press switches from claim to tower mode.
			Harness.Do("wait 0.2", "key return");
			Game.availableBalls = 1000;
			var left = new List<int>(ids);
			for (int i = 0; i < count; i++)
			{
				// Throws if no listed roof left is in the clear on screen.
				int id = left.First(n => Clear(Screen(Tile(n))));
				left.Remove(id);
				Tap(Tile(id));
			}
		}

		[Fact]
		public void TowersOnListedRoofsCompleteTheTouristAchievements()
		{
			Towers(6, new[] { 29, 561, 330, 10 });
			Assert.Contains("Tourist in Berlin achievement completed", Harness.Screen);
			Assert.True(PlayerPrefs.HasKey("StarlinTourist"));
			Towers(9, new[] { 703, 535, 208 }, 3);
			Assert.DoesNotContain("achievement completed", Harness.Screen);
			// The fourth listed roof completes London; three towers were not enough.
			Tap(Tile(21));
			Assert.Contains("Tourist in London achievement completed", Harness.Screen);
			Towers(15, new[] { 552, 561, 783, 154 });
			Assert.Contains("Tourist in Rome achievement completed", Harness.Screen);
			int[] pagodas = { 896, 815, 739, 904, 694, 1306, 358, 777, 529, 85, 1250, 128, 277, 1285, 703, 1561, 1506, 1247, 1429, 345, 61,
				1013, 1021, 646, 894, 1053, 1283, 490, 1255, 1403, 1365, 822, 38, 1544, 365, 1300, 1309, 574 };
			// Twenty towers on the listed pagoda roofs, with seed 2, do not complete it.
			Towers(5, pagodas, 20, 2);
			Assert.DoesNotContain("achievement completed", Harness.Screen);
			// A roof already holding a tower has it 1 unit above, as the tower test shows.
			Tap(Tile(pagodas.First(id => Clear(Screen(Tile(id))) && !Named("minaret").Any(m => m.transform.position == Tile(id).transform.position + Vector3.up))));
			Assert.Contains("Ayutthaya pagoda achievement completed", Harness.Screen);
			Assert.True(PlayerPrefs.HasKey("Aytattya"));
		}

		[Fact]
		public void ShootingTheThreeSubsCompletesTheSubHunter()
		{
			Level(2, "enemies=0");
			Calm();
			Harness.Do("wait 0.2");
			Game.availableBalls = 1000;
			foreach (string sub in new[] { "sub1", "sub2", "sub3" }) ShootAt(GameObject.Find(sub));
			Assert.True(Player.sub1 && Player.sub2 && Player.sub3);
			Harness.Do("key return");
			// The achievement message comes with the next action after the three hits.
			Tap(Near(960, 540));
			Assert.Contains("Submarine hunter achievement completed", Harness.Screen);
			Assert.True(PlayerPrefs.HasKey("BalticSub"));
		}

		[Fact]
		public void EscapeReturnsToTheMenu()
		{
			Level(Berlin);
			Harness.Do("wait 0.2", "key escape", "wait 0.1");
			Assert.Equal(0, Application.loadedLevel);
		}

		[Fact]
		public void VolcanoThrowsFireballsAndTheStatueBringsSpiders()
		{
			Level(Berlin);
			Calm();
			Harness.Do("wait 0.2", "send GameController vulcanicEruption");
			GameObject[] fire = Named("Cannonball");
			Assert.Equal(40, fire.Length);
			Assert.True(fire.Count(f => f.rigidbody.velocity.y > 20f) > 30);
			// Every fireball starts within 40 units of the volcano.
			Assert.All(fire, f => Assert.True(Vector3.Distance(f.transform.position, Game.vulcano.position) < 40f));

			Tap(GameObject.FindGameObjectWithTag("statue"));
			GameObject[] spiders = Named("spider(Clone)");
			Assert.Equal(5, spiders.Length);
			Assert.All(spiders, s => Assert.False(s.GetComponent<enemy>().enabled || s.GetComponent<SphereCollider>().enabled));
			Assert.All(spiders, s => Assert.Contains(Tiles, t => t.transform.position == s.transform.position));
			Skip(15.1f);
			Assert.Empty(Named("spider(Clone)"));
		}

		[Fact]
		public void ScrapCarsStandAroundParkingSpotsWhereTheLevelHasThem()
		{
			Level(Berlin);
			GameObject[] spots = GameObject.FindGameObjectsWithTag("Parkering"), cars = GameObject.FindGameObjectsWithTag("car");
			// One to three cars per parking spot.
			Assert.InRange(cars.Length, 1, spots.Length * 3);
			Assert.All(cars, c => Assert.Contains(spots, p => Vector3.Distance(p.transform.position, c.transform.position) <= 50f
				&& p.transform.position.y == c.transform.position.y));
			Assert.Equal(cars.Length, cars.Select(c => c.renderer.material.color.ToString()).Distinct().Count());
			Level(15);
			Assert.Empty(GameObject.FindGameObjectsWithTag("car"));
		}
	}
}
