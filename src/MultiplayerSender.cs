/*
 * Serializes game events into small binary packets and sends them to the other players in a Google
 * Play Games real-time room. Every packet starts with a 32-bit ReceivePacketOpCode value, followed
 * by fixed-width ints or floats in the order the method writes them, so the receiver must read
 * them back in that order. Some events go to every connected participant and others to a single
 * participant id. The boolean passed to SendMessage or SendMessageToAll chooses reliable or
 * unreliable delivery. broadcastAssignedMaster elects a master among the connected players, and
 * getName and getNames look up display names.
 */
using UnityEngine;
using System.IO;
using System;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using GooglePlayGames;

public class MultiplayerSender {

	/// <summary>
	/// Starts empty and is filled by broadcastEnviroment on its first call with the id from
	/// PlayGamesPlatform.GetUserId; later calls reuse the cached value.
	/// </summary>
	public string myid = string.Empty;

	/// <summary>
	/// Every connected player can call this, but only the player with the lowest participant id
	/// acts on it; the others finish without sending anything.
	/// </summary>
	public void broadcastAssignedMaster ()
	{
		List<Participant> particpants = ((PlayGamesPlatform)Social.Active).RealTime.GetConnectedParticipants ();
		List<string> sortparticpants = new List<string> ();
		foreach (Participant p in particpants) {
			sortparticpants.Add (p.ParticipantId);
		}
		// Sorting the ids means the player with the lowest id takes the first branch and does the
		// random pick; the others wait for its message 44 (recieveMaster).
		sortparticpants.Sort ();
		// For a player whose id is not the lowest, master stays the lowest id, which never matches
		// its own id, so both branches below are skipped.
		string master = sortparticpants [0];
		if (sortparticpants [0] == ((PlayGamesPlatform)Social.Active).RealTime.GetSelf ().ParticipantId) {
			// Random.Range with int bounds excludes the maximum, so any participant can be drawn,
			// including this player. If this player is drawn, nothing is sent and it becomes master below.
			master = sortparticpants [UnityEngine.Random.Range (0, sortparticpants.Count)];
			if (master != ((PlayGamesPlatform)Social.Active).RealTime.GetSelf ().ParticipantId) {
				MemoryStream msStream = new MemoryStream ();
				BinaryWriter writer = new BinaryWriter (msStream);
				
				// The assigned packet carries only the 4-byte opcode and is sent reliably to the
				// drawn participant alone.
				writer.Write ((int)ReceivePacketOpCode.assigned);					
				writer.Close ();		
				byte[] msg = msStream.GetBuffer ();
				msStream.Close ();
				if (Social.localUser.authenticated) {
					((PlayGamesPlatform)Social.Active).RealTime.SendMessage (true, master, msg);
				}
			}
		}
		if (master == ((PlayGamesPlatform)Social.Active).RealTime.GetSelf ().ParticipantId) {
			// The lowest id takes this path when it has drawn itself. It marks itself master, sends a
			// restart for the current level, and stores the level before reloading the scene.
			int level=levelManager.getInstance().getLevel();
			// setMaster is called before the restart broadcast and before the scene loads, so this
			// player is already marked master when the level reloads.
			levelManager.getInstance().setMaster();
			broadcastRequestRestart(level);
			PlayerPrefs.SetInt("Level",level);
			PlayerPrefs.Save();
			Application.LoadLevel(level);
		}
	}

	public void broadcastEnviroment (int iNight, int iTime, int iPercent,int ilevel)
	{
		// GetUserId is called at most once per instance; later calls reuse the cached id.
		if (myid == string.Empty) {
			myid = ((PlayGamesPlatform)Social.Active).GetUserId ();
		}
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Layout is opcode followed by night, time, percent and level as four ints, which is 20
		// bytes. It is sent unreliably to everyone.
		writer.Write ((int)ReceivePacketOpCode.updateEnviroment);	
		writer.Write (iNight);
		writer.Write (iTime);
		writer.Write (iPercent);	
		writer.Write (ilevel);						
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			// Only an IOException from the send is caught and logged; any other exception reaches
			// the caller.
			try {
				((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
			} catch (IOException e) {
				Debug.Log ("broadcastEnviroment:" + e.Message);
			}
		}
	}

	/// <summary>
	/// Searches only the currently connected participants and returns string.Empty when the id is
	/// not among them.
	/// </summary>
	public string getName (string participantId)
	{
		List<Participant> particpants = ((PlayGamesPlatform)Social.Active).RealTime.GetConnectedParticipants ();
		foreach (Participant p in particpants) {
			if (participantId == p.ParticipantId) {
				
				return p.DisplayName;
			}
		}
		return string.Empty;
	}

	public void getNames ()
	{
		int position = 0;
		List<Participant> particpants = ((PlayGamesPlatform)Social.Active).RealTime.GetConnectedParticipants ();
		// Builds a flat array of pairs, an id followed by its display name. For example, 3
		// participants give 6 entries.
		string[] sortparticpants = new string[particpants.Count * 2];
		foreach (Participant p in particpants) {
			sortparticpants [position] = p.ParticipantId;
			if (p.ParticipantId == ((PlayGamesPlatform)Social.Active).RealTime.GetSelf ().ParticipantId) {
				// The local player's id slot is replaced with the literal "Self", so the receiver
				// can tell which pair belongs to this player.
				sortparticpants [position] = "Self";
			}					
			position ++;
			sortparticpants [position] = p.DisplayName;
			position ++;
		}
		GameObject go = GameObject.FindWithTag ("GameController");
		// Passes the array to a method named getNames on the object tagged GameController.
		// DontRequireReceiver means nothing is raised if no component has that method.
		go.SendMessage ("getNames", sortparticpants, SendMessageOptions.DontRequireReceiver);
	}

	public void broadcastExplosion (Vector3 pos)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.explosion);		
		// Layout is opcode then position x, y, z as floats, which is 16 bytes, sent unreliably to
		// everyone.
		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);			
		writer.Close ();		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
		}
		
	}

	public void broadcastSetOffFire (Vector3 pos)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Uses the same 16-byte layout as broadcastExplosion; only the opcode differs.
		writer.Write ((int)ReceivePacketOpCode.setOffFire);		
		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);			
		writer.Close ();		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
		}
		
	}

	public void broadcastPlaceSpider (int tileid)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Opcode plus one int tile id, sent reliably so that no spider placement is lost.
		writer.Write ((int)ReceivePacketOpCode.placeSpider);	
		writer.Write (tileid);				
		writer.Close ();
			
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (true, msg);			
		}
	}

	public void broadcastRemoveSpider (int tileid)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Uses the same layout and reliable delivery as broadcastPlaceSpider, with the
		// removeSpider opcode.
		writer.Write ((int)ReceivePacketOpCode.removeSpider);	
		writer.Write (tileid);				
		writer.Close ();
			
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (true, msg);			
		}
	}

	public void broadcastShoot (Vector3 pos, Quaternion dir)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.shoot);			
		// The rotation is written w first, then x, y, z, and is followed by the position. That
		// makes 4 + 16 + 12 = 32 bytes.
		writer.Write (dir.w);
		writer.Write (dir.x);
		writer.Write (dir.y);
		writer.Write (dir.z);	
		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);					
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
		}
	}

	public void broadcastAddSphere (Vector3 pos, Color col)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.addSphere);					
		// Only the r, g and b channels are written, so alpha is not transmitted. With the
		// position, the packet is 4 + 12 + 12 = 28 bytes.
		writer.Write (col.r);
		writer.Write (col.g);
		writer.Write (col.b);

		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);					
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
		}
	}

	public void broadcastNewTileOwner (int tileid)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Opcode plus the tile id, sent unreliably to everyone.
		writer.Write ((int)ReceivePacketOpCode.tileOwner);	
		writer.Write (tileid);
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
		}
	}

	public void broadcastPosition (Vector3 pos)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.Position);	
		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);	
		// Appends Application.loadedLevel after the position, which gives 4 + 12 + 4 = 20 bytes,
		// so receivers can compare which scene the sender is in.
		writer.Write (Application.loadedLevel);
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			try {
				((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
			} catch (IOException e) {
				Debug.Log ("broadcastEnviroment:" + e.Message);
			}
		}
	}

	public void broadcastPlaceMosque (Vector3 pos, Color col)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Uses the same 28-byte color-then-position layout as broadcastAddSphere, with the
		// placeMosque opcode.
		writer.Write ((int)ReceivePacketOpCode.placeMosque);	
		writer.Write (col.r);
		writer.Write (col.g);
		writer.Write (col.b);
		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);					
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
		}
	}

	public void broadcastDecreaseMinaret (Vector3 pos)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Opcode plus position, 16 bytes, sent unreliably to everyone.
		writer.Write ((int)ReceivePacketOpCode.decreaseMinaret);	
		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);					
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);
		}
	}

	public void broadcastColorModel (int enemy, Color col, Vector3 pos, string participantid)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Layout is opcode, enemy int, color r, g, b and position x, y, z, which is 32 bytes.
		writer.Write ((int)ReceivePacketOpCode.newEnemy);	
		writer.Write (enemy);
		writer.Write (col.r);
		writer.Write (col.g);
		writer.Write (col.b);
		writer.Write (pos.x);
		writer.Write (pos.y);
		writer.Write (pos.z);					
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		// An empty participantid sends reliably to the whole room; any other value sends reliably
		// to that participant only.
		if (participantid == string.Empty) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (true, msg);
		} else {
		
			((PlayGamesPlatform)Social.Active).RealTime.SendMessage (true, participantid, msg);
		}
	}

	/// <summary>
	/// Sends the restart opcode and level number reliably to everyone. broadcastAssignedMaster uses
	/// it to make all players reload the level.
	/// </summary>
	public void broadcastRequestRestart (int i)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.requestRestart);						
		writer.Write (i);	
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (true, msg);
		}
	}

	/// <summary>
	/// Sends the same payload as the one-argument overload, but only to participant id.
	/// </summary>
	public void broadcastRequestRestart (int i, string id)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.requestRestart);						
		writer.Write (i);	
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessage (true,id, msg);
		}
	}

	/// <summary>
	/// Sends the tile count reliably to everyone.
	/// </summary>
	public void broadcastEndScore (int tiles)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.Score);						
		writer.Write (tiles);	
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (true, msg);
		}
	}

	/// <summary>
	/// Sends an opcode-only request unreliably to participant s.
	/// </summary>
	public void broadcastRequestId (string s)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.requestVehicle);							
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessage (false, s, msg);
		}
	}

	/// <summary>
	/// Uses the same Score payload as the one-argument overload, but is sent unreliably to one
	/// participant.
	/// </summary>
	public void broadcastEndScore (string participant, int tiles)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.Score);						
		writer.Write (tiles);	
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessage (false, participant, msg);
		}
	}

	/// <summary>
	/// Sends the aRequestRestart opcode with no payload, reliably, to participant s.
	/// </summary>
	public void broadcastRequestEndcore (string s)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.aRequestRestart);					
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessage (true, s, msg);
			
		}
	}

	public void broadcastEmptyTiles (int i)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Opcode plus one int, sent reliably to everyone.
		writer.Write ((int)ReceivePacketOpCode.EmptyTiles);		
		writer.Write (i);			
		writer.Close ();
		
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (true, msg);	
		}
	}

	public void broadcastMylevel (int i)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		// Opcode plus the level int, sent unreliably to everyone.
		writer.Write ((int)ReceivePacketOpCode.Level);		
		writer.Write (i);			
		writer.Close ();
		
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);	
		}
	}

	/// <summary>
	/// Leaves the current real-time room; no packet is sent.
	/// </summary>
	public void exitRoom ()
	{
		((PlayGamesPlatform)Social.Active).RealTime.LeaveRoom ();
	}

	/// <summary>
	/// Sends the enemyHit opcode with no payload, unreliably, to the named participant only.
	/// </summary>
	public void broadcastHitByMissile(string reciever)
				{
						MemoryStream msStream = new MemoryStream ();
						BinaryWriter writer = new BinaryWriter (msStream);
				
						writer.Write ((int)ReceivePacketOpCode.enemyHit);	
						writer.Close ();
				
						byte[] msg = msStream.GetBuffer ();
						msStream.Close ();
						if (Social.localUser.authenticated) {
								((PlayGamesPlatform)Social.Active).RealTime.SendMessage (false,reciever, msg);
			
						}
				}

	public void broadcastRequestMasterResend (string id)
	{
		MemoryStream msStream = new MemoryStream ();
		BinaryWriter writer = new BinaryWriter (msStream);
		
		writer.Write ((int)ReceivePacketOpCode.requestMinMax);
		writer.Close ();
		
		byte[] msg = msStream.GetBuffer ();
		msStream.Close ();
		if (Social.localUser.authenticated) {
			// An empty id sends the requestMinMax opcode to the whole room; otherwise it goes to
			// that participant alone, unreliably in both cases.
			if (id != string.Empty) {
				((PlayGamesPlatform)Social.Active).RealTime.SendMessage (false, id, msg);
			} else {
				((PlayGamesPlatform)Social.Active).RealTime.SendMessageToAll (false, msg);	
			}
		}
	}
}
