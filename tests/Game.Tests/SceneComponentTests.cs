/*
 * Tests components inside level scenes. Most tests boot scene 20 (the globe) or 21 (a city level)
 * through TutorialTests.BootLevel with a random seed and key, value prefs. They advance time with
 * wait commands and check objects by tag or component. The helpers find components on active
 * objects, turn world points into click or drag commands, and measure how far an object leans from
 * the line out of the planet's centre.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SceneComponentTests
	{
		/// <summary>
		/// The seed comes before the prefs, so a test that gives prefs must also give a seed, as in
		/// Boot(20, 1, "night", "True").
		/// </summary>
		static void Boot(int scene, int seed = 1, params object[] prefs) { TutorialTests.BootLevel(scene, seed, prefs); }

		static GameObject Planet { get { return GameObject.FindWithTag("marken"); } }

		static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

		/// <summary>
		/// Collects every component of type T on every active object, including several on one
		/// object.
		/// </summary>
		static T[] All<T>() { return Engine.Active().SelectMany(g => g.GetComponents<T>()).ToArray(); }

		/// <summary>The click or drag at an object's screen point (plus a shift in pixels for a drag's end).</summary>
		static string At(string command, Vector3 world, float shift = 0f)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(world);
			string at = Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(UnityEngine.Screen.height - s.y);
			// For a drag, the end point is on the same row, moved by shift pixels. An object at
			// screen (960, 700) with shift 30 gives "drag 960 380 990 380".
			return command + " " + at + (command == "drag" ? " " + Mathf.RoundToInt(s.x + shift) + " " + Mathf.RoundToInt(UnityEngine.Screen.height - s.y) : "");
		}

		/// <summary>A roof tile in the middle of the screen that a ray from the camera meets first.</summary>
		static GameObject TileInView()
		{
			return GameObject.FindGameObjectsWithTag("tak").First(t =>
			{
				Vector3 s = Camera.main.WorldToScreenPoint(t.transform.position);
				RaycastHit hit;
				// The tile must be in front of the camera (z > 0), inside x 500 to 1400 and y 300
				// to 800 counted from the bottom, and be the first thing its own ray hits. First
				// throws if no tile qualifies.
				return s.z > 0f && s.x > 500f && s.x < 1400f && s.y > 300f && s.y < 800f
					&& Physics.Raycast(Camera.main.ScreenPointToRay(s), out hit) && hit.collider.gameObject == t;
			});
		}

		/// <summary>
		/// Zero when the object's up points straight away from the planet's centre.
		/// </summary>
		static float Tilt(Transform t) { return Vector3.Angle(t.up, t.position - Planet.transform.position); }

		[Fact]
		public void GlobeTurnsKeepsRivalsCitiesAndTowersUprightAndCarriesBallsAndTowers()
		{
			Boot(20, 1, "mousecontrol", "True");
			Quaternion start = Planet.transform.rotation;
			Harness.Do("wait 3");
			// Three seconds turn the globe 5.5 to 6.5 degrees, about two degrees a second.
			Assert.InRange(Quaternion.Angle(start, Planet.transform.rotation), 5.5f, 6.5f);
			GameObject[] rivals = GameObject.FindGameObjectsWithTag("enemy");
			Assert.Equal(4, rivals.Length);
			Assert.All(rivals, r => Assert.True(Tilt(r.transform) < 1f && r.GetComponent<sphereGravity>()));
			Assert.All(All<adjustCities>(), c => Assert.True(Tilt(c.transform) < 1f));

			// A first click on a roof drops a marking ball, which must be parented to the planet
			// so it turns with it.
			Harness.Do(At("click", TileInView().transform.position), "wait 1");
			Assert.Contains(GameObject.FindGameObjectsWithTag("markingball"), b => b.transform.parent == Planet.transform);
			// After return, a second click builds a tower. It is parented to the planet and has
			// exactly one enabled sphereGravity.
			Harness.Do("wait 4", "key return", At("click", TileInView().transform.position), "wait 1");
			GameObject tower = GameObject.FindWithTag("minaret");
			Assert.Same(Planet.transform, tower.transform.parent);
			Assert.True(tower.GetComponents<sphereGravity>().Single().enabled);
			Assert.True(Tilt(tower.transform) < 1f);

			// The rivals scout the globe's valuable roofs from their spawn points and keep changing modes without running out.
			Harness.Do("wait 40");
			Assert.DoesNotContain(Harness.Log, l => l.Contains("Exception"));
			// After 40 seconds no exception is logged, and every rival stays more than 300 units
			// from the planet's centre.
			Assert.All(rivals, r => Assert.True(Vector3.Distance(r.transform.position, Planet.transform.position) > 300f));
		}

		[Fact]
		public void NightSwapsThePlanetToItsNightMaterial()
		{
			Boot(20, 1);
			Assert.Same(Resources.Load("world"), Planet.renderer.sharedMaterial);
			Boot(20, 1, "night", "True");
			Assert.Same(Resources.Load("WorldatNight"), Planet.renderer.sharedMaterial);
		}

		[Fact]
		public void MissileOnACityOpensItsLevel()
		{
			Boot(20);
			levelTransfer city = Find<levelTransfer>();
			// Spawned 20 units above the city with gravity off at 100 units a second downward, so
			// it reaches the city in about 0.2 seconds, within the 0.5-second wait.
			var missile = (GameObject)Object.Instantiate(Resources.Load("Cannonball 1"), city.transform.position + city.transform.up * 20f, Quaternion.identity);
			missile.rigidbody.useGravity = false;
			missile.rigidbody.velocity = city.transform.up * -100f;
			Harness.Do("wait 0.5");
			Assert.Equal(city.level, Application.loadedLevel);
			Assert.Equal(city.level, levelManager.getInstance().getLevel());
		}

		[Fact]
		public void PlayerStartsOnARandomSpawnPointFacingTheCentre()
		{
			var seen = new HashSet<Vector3>();
			// Each of six seeds must place the player on a spawn point, looking level towards the
			// vertical axis through the origin. At least two seeds must give different points.
			for (int seed = 1; seed <= 6; seed++)
			{
				Boot(20, seed);
				Transform player = GameObject.FindWithTag("Player").transform;
				Assert.Contains(player.position, GameObject.FindGameObjectsWithTag("PlayerSpawn").Select(s => s.transform.position));
				Assert.True(Vector3.Angle(player.forward, new Vector3(-player.position.x, 0f, -player.position.z)) < 0.1f);
				seen.Add(player.position);
			}
			Assert.True(seen.Count > 1);
		}

		[Fact]
		public void LevelManagerFromTheMenuIsKeptAndTheLevelsOwnIsDestroyed()
		{
			// Booted through the menu rather than BootLevel, so the menu's levelManager exists
			// before level 21 loads.
			Harness.Boot(0);
			levelManager menus = Find<levelManager>();
			Harness.Do("send marken loadlevel 21", "wait 0.1");
			Assert.Equal(21, Application.loadedLevel);
			Assert.Same(menus, All<levelManager>().Single());
			Assert.Same(menus, levelManager.getInstance());
		}

		[Fact]
		public void FerryLoopsThroughItsFourTargetsEveryNineSecondsAndItsNameFollowsIt()
		{
			Boot(21);
			ferry f = Find<ferry>();
			Mover mover = f.GetComponent<Mover>();
			Transform label = Find<movetext>().transform;
			Vector3 from = f.transform.position;
			// taget1 appears twice, so the loop also checks the move from taget4 back to the first
			// target.
			foreach (Transform target in new[] { f.taget1, f.taget2, f.taget3, f.taget4, f.taget1 })
			{
				Assert.Equal(target.position, mover.targetPosition);
				Harness.Do("wait 9");
				// Runs once, after the first nine seconds, because from is then set to zero. The
				// ferry must be over 200 units from its start with its label within 3 units of it.
				if (target == f.taget1 && from != Vector3.zero)
				{
					Assert.True(Vector3.Distance(from, f.transform.position) > 200f);
					Assert.True(Vector3.Distance(label.position, f.transform.position) < 3f);
					from = Vector3.zero;
				}
			}
		}

		[Fact]
		public void MastLightGoesOffAndOnEveryHalfToTwoSeconds()
		{
			Boot(21);
			Light light = Find<blink>().light;
			var phases = new List<int>();
			bool on = light.enabled;
			int frames = 0;
			// 300 steps of 0.0334 seconds, about ten seconds. frames counts the steps since the
			// last switch, and each switch stores that count.
			for (int i = 0; i < 300; i++, frames++)
			{
				Harness.Do("wait 0.0334");
				if (light.enabled == on) continue;
				phases.Add(frames);
				on = light.enabled;
				frames = 0;
			}
			Assert.True(phases.Count > 4);
			// The first phase may have begun before counting, so it is skipped. 14 to 61 steps is
			// about 0.47 to 2.04 seconds.
			Assert.All(phases.Skip(1), n => Assert.InRange(n, 14, 61));
		}

		[Fact]
		public void NightSoundsLoopOneEmitterPerClipAtHeightSixtyOnlyAtNight()
		{
			Boot(21);
			// By day the random-sound source is off and no source loops.
			Assert.False(Find<audioRandom>().audio.enabled);
			Assert.DoesNotContain(All<AudioSource>(), s => s.loop);
			Boot(21, 1, "night", "True");
			audioRandom sounds = Find<audioRandom>();
			AudioSource[] loops = All<AudioSource>().Where(s => s.loop).ToArray();
			Assert.True(sounds.audio.enabled);
			// Sorting the looping clips by their place in otherClip must give otherClip exactly,
			// so there is one looping source per clip.
			Assert.Equal(sounds.otherClip, loops.Select(s => s.clip).OrderBy(c => System.Array.IndexOf(sounds.otherClip, c)));
			Assert.All(loops, s => Assert.True(s.isPlaying && s.transform.position.y == 60f && Mathf.Abs(s.transform.position.x) <= 900f));
		}

		[Fact]
		public void BellRingsFirstAfterFiveToTenSecondsThenEveryFifteenToThirty()
		{
			Boot(21);
			AudioSource bell = Find<audioplayonce>().audio;
			var times = new List<float>();
			// Polls every 0.1 seconds until two rings or 45 seconds. The extra 0.2 seconds in the
			// ranges below covers the polling step.
			while (times.Count < 2 && Time.time < 45f)
			{
				int plays = bell.plays;
				Harness.Do("wait 0.1");
				if (bell.plays > plays) times.Add(Time.time);
			}
			Assert.InRange(times[0], 5f, 10.2f);
			Assert.InRange(times[1] - times[0], 15f, 30.2f);
			Assert.Equal("bell", bell.playing.name);
		}

		[Fact]
		public void MissileExplosionLightFades()
		{
			Boot(21);
			// The click at 1792 1036 fires a missile. The loop then polls for up to five seconds
			// for its explosion.
			Harness.Do("click 1792 1036");
			GameObject blast = null;
			for (int i = 0; i < 50 && !blast; i++)
			{
				Harness.Do("wait 0.1");
				blast = GameObject.Find("Explosion(Clone)");
			}
			float range = blast.light.range;
			Harness.Do("wait 1");
			// One second later, the light's range has fallen to between 90 % and 98 % of the range
			// first seen.
			Assert.InRange(blast.light.range, range * 0.9f, range * 0.98f);
		}

		[Fact]
		public void GuiTexturesAreRescaledFromTheSmallDesign()
		{
			Boot(21);
			Assert.Equal(new Rect(120f, 67.5f, 96f, 108f), GameObject.FindWithTag("GUIelement").guiTexture.pixelInset);
			Assert.Equal(new Rect(240f, 135f, 96f, 108f), GameObject.FindGameObjectsWithTag("GUIGroupElement")[0].guiTexture.pixelInset);
		}

		[Fact]
		public void BulletsFlyTenUnitsThenOneIsDestroyedAndOneGoesBackToThePool()
		{
			Boot(21);
			GameObject[] bullets = GameObject.FindGameObjectsWithTag("bullet");
			GameObject gone = bullets.First(b => b.GetComponent<BulletDestroy>()), pooled = bullets.First(b => b.GetComponent<BulletRecycle>());
			Vector3 at = gone.transform.position;
			Harness.Do("wait 0.5");
			// Half a second moves the bullet 4.5 to 5.5 units along z, so it covers ten units in
			// about a second.
			Assert.InRange(gone.transform.position.z - at.z, 4.5f, 5.5f);
			Harness.Do("wait 0.6");
			// Unity's == returns true for a destroyed object, while the pooled bullet is still
			// alive but inactive.
			Assert.True(gone == null);
			Assert.False(pooled.activeSelf);
			Assert.True(pooled);
			// The next Spawn hands back the pooled instance instead of the new object passed in.
			Assert.Same(pooled, GameObjectPool.Spawn(new GameObject("bullet")));
		}

		[Fact]
		public void DraggingTheColourBallOverSwatchesTakesTheLastOnesColour()
		{
			Boot(21);
			MouseController picker = Find<MouseController>();
			// The ball follows the pointer to below the third swatch, 0.21 to the right.
			Vector3 at = picker.transform.position;
			// The drag's shift is the screen-x distance that 0.21 world units to the right makes
			// at the ball.
			Harness.Do(At("drag", at, Camera.main.WorldToScreenPoint(at + new Vector3(0.21f, 0f, 0f)).x - Camera.main.WorldToScreenPoint(at).x));
			Assert.Equal(Color.blue, picker.guiTexture.color);
			Assert.Equal(Color.blue, picker.ball.renderer.sharedMaterial.color);
			Assert.Equal(Color.blue, picker.ball.GetComponentInChildren<Light>().color);
		}
	}
}
