using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Multiplayer: the game's player plays from the menu the start builds; the other player is a second
	/// room client in the same folder, whose side sends the byte messages MultiplayerSender writes.
	/// </summary>
	public class MultiplayerTests : IDisposable
	{
		/// <summary>The other player: a room client with a listener that keeps what it gets.</summary>
		class Peer : RealTimeMultiplayerListener
		{
			public readonly RoomClient Client;
			public readonly List<byte[]> Got = new List<byte[]>();
			public bool Left;
			public Peer(string id, string name, string folder) { Client = new RoomClient(id, name, folder); }
			public void OnRoomSetupProgress(float percent) { }
			public void OnRoomConnected(bool success) { }
			public void OnLeftRoom() { }
			public void OnPeersConnected(string[] ids) { }
			public void OnPeersDisconnected(string[] ids) { Left = true; }
			public void OnRealTimeMessageReceived(bool reliable, string sender, byte[] data) { Got.Add(data); }

			/// <summary>A message as MultiplayerSender writes it: the code, then ints and floats.</summary>
			public void Send(params object[] fields)
			{
				var ms = new MemoryStream();
				var w = new BinaryWriter(ms);
				foreach (object f in fields)
					if (f is int i) w.Write(i); else w.Write(Convert.ToSingle(f));
				Client.SendMessageToAll(true, ms.ToArray());
			}

			/// <summary>The fields after the code of the last message with this code, read as ints (floats with Float).</summary>
			public BinaryReader Last(int code)
			{
				byte[] m = Got.LastOrDefault(d => BitConverter.ToInt32(d, 0) == code);
				Assert.True(m != null, "no message " + code);
				var r = new BinaryReader(new MemoryStream(m));
				r.ReadInt32();
				return r;
			}

			public bool Has(int code) { return Got.Any(d => BitConverter.ToInt32(d, 0) == code); }
		}

		readonly string folder = Path.Combine(Path.GetTempPath(), "mp-test-" + Guid.NewGuid().ToString("N"));
		Peer bob;

		/// <summary>The menu, with the game's player and the peer (ids sort: "player1" first).</summary>
		void Boot(string me = "player2:Alice", string peer = "player1:Bob")
		{
			PlayGamesSettings.RoomFolder = folder;
			PlayGamesSettings.SetPlayer(me);
			PlayGamesPlatform.Instance.SignOut();
			PlayGamesPlatform.Instance.Achievements.Clear();
			PlayGamesPlatform.Instance.Scores.Clear();
			Harness.Boot(0);
			bob = new Peer(peer.Split(':')[0], peer.Split(':')[1], folder);
			Harness.Do("click 243 197", "click 1085 367", "wait 0.2");
		}

		public void Dispose()
		{
			bob?.Client.Forget();
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}

		[Fact]
		public void QuickGameConnectsChoosesAMasterAndLoadsTheLevelOnBothSides()
		{
			Boot();
			Harness.Do("click 1085 457", "wait 0.2");
			Assert.Contains("\"Loading London 20%\"", Harness.Screen);
			Assert.Equal(0, Application.loadedLevel);
			bob.Client.CreateQuickGame(1, 3, 9, bob);
			Harness.Do("wait 0.5");
			// Bob's id sorts first, so the lot is his to draw: Alice waits for it.
			Assert.Equal(0, Application.loadedLevel);
			Assert.False(levelManager.getInstance().getMaster());
			// He draws her (44): recieveMaster makes her master, tells the room her level and loads it.
			bob.Send(44);
			Harness.Do("wait 0.2");
			Assert.True(levelManager.getInstance().getMaster());
			Assert.Equal(9, bob.Last(97).ReadInt32());
			Assert.Equal(9, Application.loadedLevel);

			// With the lowest id Alice draws the lot; drawing herself, she is master and loads her level.
			bob.Client.Forget();
			InLevel(true, DrawsHerself);
			Assert.Equal(9, bob.Last(97).ReadInt32());
			Assert.False(bob.Has(44));
		}

		[Fact]
		public void InvitationsConnectWithTheCreatorAsMasterAndCancelLeaves()
		{
			Boot();
			// Bob invites; Alice, logged in, hears of it and accepts; the creator sends the level.
			bob.Client.CreateWithInvitationScreen(1, 3, 12, bob);
			Harness.Do("wait 0.2");
			Assert.Contains(Harness.Log, l => l.StartsWith("Play Games: player2 is invited by player1 (Bob)"));
			Harness.Do("click 1085 637", "wait 0.2");
			Assert.Contains("\"Loading  100%\"", Harness.Screen);
			Assert.False(levelManager.getInstance().getMaster());
			bob.Send(97, 12);
			Harness.Do("wait 0.2");
			Assert.Equal(12, Application.loadedLevel);
			// Bob leaves: Alice is back in the menu.
			bob.Client.LeaveRoom();
			Harness.Do("wait 0.2");
			Assert.Equal(0, Application.loadedLevel);

			// Alice invites (master), Bob accepts: she sends her level and loads it.
			Harness.Do("click 243 197", "click 1085 547", "wait 0.2");
			Assert.True(levelManager.getInstance().getMaster());
			string id = PlayGamesPlatform.Instance.RealTime.RoomId;
			bob.Client.AcceptInvitation(id, bob);
			Harness.Do("wait 0.2");
			// The menu keeps the last online level (New York).
			Assert.Equal(12, bob.Last(97).ReadInt32());
			Assert.Equal(12, Application.loadedLevel);
			// Bob, new to her, tells his position: the master asks for his looks and resends her settings at once.
			bob.Send(9, 0f, 600f, 0f, 12);
			Harness.Do("wait 0.1");
			Assert.True(bob.Has(99));
			Assert.True(bob.Has(88));

			// Quick game then Cancel: the waiting room is left and gone.
			Harness.Do("key escape", "wait 0.2", "click 243 197", "click 1085 457", "wait 0.2");
			string waiting = Path.Combine(folder, PlayGamesPlatform.Instance.RealTime.RoomId);
			Assert.True(Directory.Exists(waiting));
			Harness.Do("click 1085 817", "wait 0.2");
			Assert.False(Directory.Exists(waiting));
			Assert.Null(PlayGamesPlatform.Instance.RealTime.RoomId);
		}

		// Random seeds with which Alice, holding the lowest id, draws herself or Bob as master.
		const int DrawsHerself = 1, DrawsBob = 2;

		/// <summary>Both players in London by quick game. Alice is master: her id sorts last and Bob draws her, or (given a
		/// seed) hers sorts first and she draws herself. Else she draws Bob, who then sends the level as a master does.</summary>
		void InLevel(bool master, int seed = 0)
		{
			bool drawnByBob = master && seed == 0;
			if (drawnByBob) Boot(); else Boot("player1:Alice", "player2:Bob");
			Harness.Do("click 1085 457", "wait 0.1");
			UnityEngine.Random.Seed(master ? seed : DrawsBob);
			bob.Client.CreateQuickGame(1, 3, 9, bob);
			Harness.Do("wait 0.2");
			if (drawnByBob) bob.Send(44);
			if (!master)
			{
				Assert.True(bob.Has(44));
				bob.Send(97, 9);
			}
			Harness.Do("wait 0.2");
			Assert.Equal(9, Application.loadedLevel);
			Assert.Equal(master, levelManager.getInstance().getMaster());
		}

		static gameControl Game { get { return UnityEngine.Object.FindObjectOfType<gameControl>(); } }
		static mouseTouch Me { get { return UnityEngine.Object.FindObjectOfType<mouseTouch>(); } }

		/// <summary>Bob announces his position; asked for his looks, he answers a balloon there, blue or in the colour given.</summary>
		GameObject Avatar(Vector3 at, Color? colour = null)
		{
			Color c = colour ?? Color.blue;
			bob.Send(9, at.x, at.y, at.z, 9);
			Harness.Do("wait 0.1");
			Assert.True(bob.Has(99));
			bob.Send(96, 5, c.r, c.g, c.b, at.x, at.y, at.z);
			Harness.Do("wait 0.1");
			return GameObject.Find("player1");
		}

		[Fact]
		public void TheMasterSendsSettingsOneSecondInAndTheOtherAppliesThemOnItsLevel()
		{
			InLevel(true);
			Harness.Do("wait 0.5");
			Assert.False(bob.Has(88));
			Harness.Do("wait 0.6");
			BinaryReader r = bob.Last(88);
			Assert.Equal(new[] { 0, Game.winTime, Game.winPercentage, 9 }, new[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32() });

			InLevel(false);
			bob.Send(88, 1, 300, 7, 9);
			Harness.Do("wait 0.1");
			Assert.Equal(new[] { 300, 7 }, new[] { Game.winTime, Game.winPercentage });
			Assert.True(Me.night);
			// On another level: Alice follows Bob to Stockholm with his settings.
			bob.Send(88, 0, 200, 5, 3);
			Harness.Do("wait 0.1");
			Assert.Equal(3, Application.loadedLevel);
			Assert.Equal(new[] { 200, 5 }, new[] { Game.winTime, Game.winPercentage });
			Assert.False(Me.night);
		}

		[Fact]
		public void AMovedPlayerIsShownToTheOtherAsAnAvatarInItsColourAndModel()
		{
			InLevel(true);
			var at = new Vector3(100f, 320f, 50f);
			// Bob plays in Alice's own colour (the tutorial allows it).
			Color mine = Game.playerColors[0];
			GameObject avatar = Avatar(at, mine);
			Assert.DoesNotContain(Harness.Log, l => l.Contains("Exception"));
			Assert.Equal("enemy", avatar.tag);
			Assert.Equal(at, avatar.transform.position);
			Assert.Equal(mine.ToString(), avatar.GetComponentInChildren<MeshRenderer>().material.color.ToString());
			Assert.NotNull(avatar.transform.Find("balloon model"));
			bob.Send(9, 160f, 320f, 50f, 9);
			Harness.Do("wait 0.2");
			float x = avatar.transform.position.x;
			Assert.InRange(x, 101f, 159f);
			Harness.Do("wait 3");
			Assert.InRange(avatar.transform.position.x, x + 1f, 160.01f);

			// Alice moves: Bob hears her position, asks, and gets her drone in her colour.
			Vector3 start = Me.transform.position;
			Harness.Do("key up", "key up", "key up", "wait 1");
			BinaryReader r = bob.Last(9);
			Assert.Equal(Me.transform.position.x, r.ReadSingle());
			bob.Send(99);
			Harness.Do("wait 0.1");
			r = bob.Last(96);
			Assert.Equal(3, r.ReadInt32());
			Assert.Equal(Game.playerColors[0].r, r.ReadSingle());

			// Bob says he is on another level (broadcastMylevel): his avatar hides.
			bob.Send(13, 3);
			Harness.Do("wait 0.1");
			Assert.False(avatar.activeSelf);

			// Alice leaves for a game of her own with Bob's vehicle: its rivals keep their AI.
			PlayerPrefs.SetString("vehicle", "Balloon");
			Harness.Do("key escape", "wait 0.1", "send marken loadlevel 9", "wait 0.1");
			Assert.Equal(9, Application.loadedLevel);
			GameObject[] rivals = GameObject.FindGameObjectsWithTag("enemy");
			Assert.NotEmpty(rivals);
			Assert.All(rivals, r => Assert.True(r.GetComponent<enemy>().enabled));
		}

		const string Blue = "RGBA(0.000, 0.000, 1.000, 1.000)";

		[Fact]
		public void PlayOnOneSideIsMirroredOnTheOther()
		{
			InLevel(true);
			Camera cam = Camera.main;
			// Bob's avatar hovers right in front of Alice's camera.
			Avatar(cam.transform.position + new Vector3(0f, 3f, 0f) + cam.transform.forward * 40f);

			// Alice taps a roof: Bob hears of the ball and the tile.
			RaycastHit hit;
			Vector3 s = Enumerable.Range(0, Game.totalTiles).Select(i => cam.WorldToScreenPoint(Game.getTile(i).transform.position))
				.First(v => v.z > 0 && v.x > 200 && v.x < 700 && v.y > 300 && v.y < 800 && Physics.Raycast(cam.ScreenPointToRay(v), out hit) && hit.transform.tag == "tak");
			Harness.Do("touch " + (int)s.x + " " + (int)(1080 - s.y), "wait 0.1");
			Assert.True(bob.Has(18));
			Assert.InRange(bob.Last(19).ReadInt32(), 0, Game.totalTiles - 1);

			// Alice's missile hits Bob's avatar: Bob hears of the shot, the hit and the blast.
			Harness.Do("click 1792 1036", "wait 0.5");
			Assert.True(bob.Has(1));
			Assert.True(bob.Has(33));
			Assert.True(bob.Has(28));

			// Bob's missile hits Alice (his first message to her player): 20 credits off and the controls off for 10 s.
			int credits = Game.availableBalls;
			bob.Send(33);
			Harness.Do("wait 0.1");
			Assert.Contains("\"Hit by enemy missile\"", Harness.Screen);
			Assert.InRange(Game.availableBalls, credits - 20, credits - 17);
			Assert.False(Me.displayControls);
			Harness.Do("wait 10");
			Assert.True(Me.displayControls);

			// Bob claims tile 5, builds a tower, lays and springs a trap, shoots and sparks the tower.
			GameObject tile5 = Game.getTile(5);
			Vector3 p = tile5.transform.position;
			bob.Send(18, 0f, 0f, 1f, p.x, p.y, p.z);
			bob.Send(19, 5);
			bob.Send(4, 0f, 0f, 1f, p.x, p.y, p.z);
			bob.Send(21, 7);
			Harness.Do("wait 0.1");
			Assert.Equal(Blue, tile5.GetComponent<tile>().controlledBy);
			Assert.Equal(Blue, tile5.renderer.material.color.ToString());
			Assert.Contains(GameObject.FindGameObjectsWithTag("markingball"), b => b.renderer.material.color.ToString() == Blue);
			GameObject tower = GameObject.FindGameObjectsWithTag("minaret").Single();
			Assert.Equal(Blue, tower.GetComponentInChildren<SkinnedMeshRenderer>().material.color.ToString());
			Assert.True(Game.getTile(7).GetComponent<tile>().mine);
			float reach = tower.GetComponent<SphereCollider>().radius;
			bob.Send(30, 7);
			bob.Send(1, 1f, 0f, 0f, 0f, 10f, 400f, 20f);
			bob.Send(6, tower.transform.position.x, tower.transform.position.y, tower.transform.position.z);
			Harness.Do("wait 0.1");
			Assert.False(Game.getTile(7).GetComponent<tile>().mine);
			// The shot leaves (10, 400, 20) along the sent rotation (+z).
			Assert.Contains(Engine.Active(), b => b.name == "Cannonball" && Mathf.Abs(b.transform.position.x - 10f) < 0.1f && b.transform.position.z > 21f && b.transform.position.z < 60f);
			Assert.Equal(reach / 2, tower.GetComponent<SphereCollider>().radius);

			// Bob's blast on tile 5: the explosion shows and roofs there come loose.
			bob.Send(28, p.x, p.y, p.z);
			Harness.Do("wait 0.1");
			Assert.Contains(Engine.Active(), g => g.name == "Explosion(Clone)" && g.transform.position == p);
			Assert.NotNull(tile5.GetComponent<Rigidbody>());
		}

		[Fact]
		public void TheEndSharesScoresOpensBothResultsAndRestartsBoth()
		{
			InLevel(false);
			Avatar(new Vector3(0f, 600f, 0f));
			// Bob's game ends: his score, then (master) the empty tiles, which open Alice's results.
			bob.Send(98, 30);
			bob.Send(12, 100);
			Harness.Do("wait 0.1");
			Assert.Equal(0, bob.Last(98).ReadInt32());
			Assert.False(bob.Has(12));
			string screen = Harness.Screen;
			Assert.Contains("\"Game Over\"", screen);
			Assert.Contains("\" 23.1 %\"", screen);
			Assert.Contains("\"Bob\"", screen);
			Assert.Contains("\"Alice\"", screen);
			Assert.Contains("\"Restart\"", screen);
			// Asked for her score again (broadcastRequestEndcore), Alice sends it.
			bob.Got.Clear();
			bob.Send(11);
			Harness.Do("wait 0.1");
			Assert.Equal(0, bob.Last(98).ReadInt32());
			Harness.Do("click 1839 1060", "wait 0.1");
			Assert.Equal(9, bob.Last(97).ReadInt32());
			Assert.DoesNotContain("Game Over", Harness.Screen);
			Assert.Equal(9, Application.loadedLevel);

			// Main menu leaves the room: Bob is told, Alice is in the menu.
			bob.Send(12, 100);
			Harness.Do("wait 0.1", "click 60 1060", "wait 0.1");
			Assert.Equal(0, Application.loadedLevel);
			Assert.True(bob.Left);
		}

		[Fact]
		public void EscapeLeavesTheRoomAndSendsThePlayerToTheMenu()
		{
			InLevel(true);
			Harness.Do("key escape", "wait 0.1");
			Assert.Equal(0, Application.loadedLevel);
			Assert.True(bob.Left);
			Assert.Null(PlayGamesPlatform.Instance.RealTime.RoomId);
		}

		[Fact]
		public void AMissileThroughAPortalTakesBothPlayersToItsLevel()
		{
			InLevel(true);
			// The city has no portal of its own: one to Stockholm hangs in front of Alice's camera.
			Camera cam = Camera.main;
			var portal = new GameObject("wayout", typeof(SphereCollider), typeof(levelTransfer)) { tag = "wayout" };
			portal.transform.position = cam.transform.position + new Vector3(0f, 3f, 0f) + cam.transform.forward * 40f;
			portal.GetComponent<SphereCollider>().radius = 5f;
			portal.GetComponent<levelTransfer>().level = 3;
			Harness.Do("wait 0.1", "click 1792 1036", "wait 0.6");
			Assert.Equal(3, bob.Last(97).ReadInt32());
			Assert.Equal(3, Application.loadedLevel);
		}

		[Fact]
		public void TheShareIsReportedAfterAMinuteAndThreeRivalsShotAtTheEnd()
		{
			InLevel(false);
			Camera cam = Camera.main;
			Avatar(cam.transform.position + new Vector3(0f, 3f, 0f) + cam.transform.forward * 40f);
			Harness.Do("wait 2");
			Assert.Empty(PlayGamesPlatform.Instance.Scores);
			// A minute of game time, skipped.
			Time.time += 58f;
			Harness.Do("wait 0.1");
			Assert.True(PlayGamesPlatform.Instance.Scores.ContainsKey("LEADERBOARD_ID_10"));

			for (int i = 0; i < 3; i++) Harness.Do("click 1792 1036", "wait 3");
			Assert.Equal(3, Me.enemiesShot);
			bob.Send(12, 100);
			Harness.Do("wait 0.1");
			Assert.Equal(5.0, PlayGamesPlatform.Instance.Achievements["ACHIEVEMENT_ID_01"]);
		}
	}
}
