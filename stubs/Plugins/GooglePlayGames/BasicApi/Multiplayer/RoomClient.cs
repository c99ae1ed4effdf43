// Stand-in for Google Play Games' real-time multiplayer client: rooms in a folder shared by the players on this machine.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// One player's side of the rooms: the platform's RealTime is one; a test may make one per player.
	/// Each room is a subfolder of the room folder, named quick-VARIANT-TIME-ID (automatch waiting
	/// room) or invite-TIME-ID (an invitation, whose id is that name), so the oldest sorts first:
	///   room.txt   variant, minimum and maximum opponents, creator id (one a line)
	///   ID.member  marks a member: its process id, then its display name
	///   ID.inbox   messages for that member, appended: int length, then reliable, sender id, int count, bytes
	///   closed     written once the room has connected; nobody joins it afterwards
	/// Poll() runs once a frame from a hidden object's Update; callbacks run there, on the game's frame.
	/// </summary>
	public class RoomClient
	{
		public readonly string PlayerId, DisplayName, Folder;
		InvitationReceivedDelegate mInvitations;
		readonly HashSet<string> mHeard = new HashSet<string>();
		RealTimeMultiplayerListener mListener;
		string mRoom, mPrefix;
		int mMinOpponents;
		bool mConnected;
		float mProgress;
		long mReadOffset;
		List<Participant> mPeers = new List<Participant>();

		public RoomClient(string playerId, string displayName, string folder)
		{
			PlayerId = playerId;
			DisplayName = displayName;
			Folder = folder;
		}

		/// <summary>Hears once of each open invitation of another player, polled each frame.</summary>
		public InvitationReceivedDelegate InvitationDelegate
		{
			get { return mInvitations; }
			set { mInvitations = value; if (value != null) PlayGamesRoomHook.Watch(this); }
		}

		public string RoomId { get { return mRoom == null ? null : Path.GetFileName(mRoom); } }

		public void CreateQuickGame(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener)
		{
			Begin(listener);
			string prefix = "quick-" + variant + "-";
			string open = OldestOpen(prefix);
			if (open != null) Join(open);
			else Create(prefix, variant, minOpponents, maxOpponents);
		}

		public void CreateWithInvitationScreen(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener)
		{
			Begin(listener);
			Create("invite-", variant, minOpponents, maxOpponents);
		}

		public void AcceptFromInbox(RealTimeMultiplayerListener listener)
		{
			Begin(listener);
			string open = OldestOpen("invite-");
			if (open != null) Join(open);
			else Fail("no open invitation in the inbox");
		}

		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
		{
			Begin(listener);
			string dir = Path.Combine(Folder, invitationId);
			if (IsOpen(dir)) Join(dir);
			else Fail("invitation " + invitationId + " is not open");
		}

		public void SendMessage(bool reliable, string participantId, byte[] data)
		{
			if (mRoom != null && File.Exists(Member(mRoom, participantId))) Append(mRoom, participantId, reliable, data);
		}

		public void SendMessageToAll(bool reliable, byte[] data)
		{
			if (!mConnected) return;
			foreach (Participant p in mPeers)
				if (p.ParticipantId != PlayerId) Append(mRoom, p.ParticipantId, reliable, data);
		}

		/// <summary>Connected participants, this player included, sorted by id; empty until the room connects.</summary>
		public List<Participant> GetConnectedParticipants()
		{
			return new List<Participant>(mPeers);
		}

		public Participant GetSelf()
		{
			return new Participant(PlayerId, DisplayName);
		}

		/// <summary>Leaves the room (the others hear of it on their next poll) and tells the listener.</summary>
		public void LeaveRoom()
		{
			RealTimeMultiplayerListener listener = mListener;
			if (mRoom == null && listener == null) {
				Log("not in a room");
				return;
			}
			LeaveQuietly();
			mListener = null;
			if (listener != null) Call(listener.OnLeftRoom);
		}

		/// <summary>Leaves any room and stops polling (for a client that is replaced).</summary>
		public void Forget()
		{
			LeaveQuietly();
			mListener = null;
			mInvitations = null;
			PlayGamesRoomHook.Unwatch(this);
		}

		/// <summary>Once a frame: invitations, room membership (setup, connection, peers), then messages in order.</summary>
		public void Poll()
		{
			if (mInvitations != null) PollInvitations();
			string room = mRoom;
			if (room == null) return;
			if (!Directory.Exists(room)) {
				Log("room " + RoomId + " is gone");
				mRoom = null;
				mConnected = false;
				mPeers = new List<Participant>();
				return;
			}
			List<Participant> members = Members(room);
			if (!mConnected) {
				if (mPrefix.StartsWith("quick-", StringComparison.Ordinal) && members.Count == 1) {
					// Two players who made waiting rooms at once both end in the older one.
					string older = OldestOpen(mPrefix);
					if (older != null && string.CompareOrdinal(Path.GetFileName(older), RoomId) < 0) {
						LeaveQuietly();
						Join(older);
						return;
					}
				}
				float progress = Math.Min(100f, 20f + 80f * (members.Count - 1) / Math.Max(1, mMinOpponents));
				if (progress != mProgress) {
					mProgress = progress;
					Call(() => mListener.OnRoomSetupProgress(progress));
					if (mRoom != room) return;
				}
				if (members.Count - 1 < mMinOpponents) return;
				mConnected = true;
				mPeers = members;
				try { File.WriteAllText(Path.Combine(room, "closed"), ""); } catch (IOException) { }
				Log("room " + RoomId + " connected: " + string.Join(", ", members));
				Call(() => mListener.OnPeersConnected(Others(members)));
				if (mRoom != room) return;
				Call(() => mListener.OnRoomConnected(true));
				if (mRoom != room) return;
			} else {
				string[] left = mPeers.Where(p => !members.Any(m => m.ParticipantId == p.ParticipantId)).Select(p => p.ParticipantId).ToArray();
				string[] joined = members.Where(m => !mPeers.Any(p => p.ParticipantId == m.ParticipantId)).Select(m => m.ParticipantId).ToArray();
				mPeers = members;
				if (left.Length > 0) {
					Log("left room " + RoomId + ": " + string.Join(", ", left));
					Call(() => mListener.OnPeersDisconnected(left));
					// The game's listener also has OnPeersLeft(string[]); the interface does not, so it is found by name.
					var peersLeft = mListener == null ? null : mListener.GetType().GetMethod("OnPeersLeft", new[] { typeof(string[]) });
					if (peersLeft != null) Call(() => peersLeft.Invoke(mListener, new object[] { left }));
					if (mRoom != room) return;
				}
				if (joined.Length > 0) {
					Call(() => mListener.OnPeersConnected(joined));
					if (mRoom != room) return;
				}
			}
			ReadInbox(room);
		}

		void Begin(RealTimeMultiplayerListener listener)
		{
			LeaveQuietly();
			mListener = listener;
		}

		void Fail(string why)
		{
			Log(why);
			Call(() => mListener.OnRoomConnected(false));
		}

		void Create(string prefix, int variant, int minOpponents, int maxOpponents)
		{
			string name = prefix + DateTime.UtcNow.Ticks.ToString("D19") + "-" + PlayerId;
			string tmp = Path.Combine(Folder, ".new-" + name), dir = Path.Combine(Folder, name);
			Directory.CreateDirectory(tmp);
			File.WriteAllLines(Path.Combine(tmp, "room.txt"), new[] { "" + variant, "" + minOpponents, "" + maxOpponents, PlayerId });
			WriteMember(tmp);
			Directory.Move(tmp, dir);
			Enter(dir);
		}

		void Join(string dir)
		{
			WriteMember(dir);
			Enter(dir);
		}

		void WriteMember(string dir)
		{
			File.WriteAllBytes(Inbox(dir, PlayerId), new byte[0]);
			string tmp = Path.Combine(dir, PlayerId + ".joining");
			File.WriteAllLines(tmp, new[] { "" + Environment.ProcessId, DisplayName });
			File.Move(tmp, Member(dir, PlayerId), true);
		}

		void Enter(string dir)
		{
			string name = Path.GetFileName(dir);
			mRoom = dir;
			mPrefix = name.StartsWith("quick-", StringComparison.Ordinal) ? name.Substring(0, name.IndexOf('-', 6) + 1) : "invite-";
			string[] info = Info(dir);
			mMinOpponents = info == null ? 1 : int.Parse(info[1]);
			mConnected = false;
			mProgress = -1;
			mReadOffset = 0;
			mPeers = new List<Participant>();
			PlayGamesRoomHook.Watch(this);
			Log(PlayerId + " joined room " + name);
		}

		void LeaveQuietly()
		{
			if (mRoom == null) return;
			string dir = mRoom;
			mRoom = null;
			mConnected = false;
			mPeers = new List<Participant>();
			try {
				File.Delete(Member(dir, PlayerId));
				File.Delete(Inbox(dir, PlayerId));
				if (Members(dir).Count == 0) Directory.Delete(dir, true);
			} catch (IOException) { }
			Log(PlayerId + " left room " + Path.GetFileName(dir));
		}

		void PollInvitations()
		{
			if (!Directory.Exists(Folder)) return;
			foreach (string dir in Directory.GetDirectories(Folder, "invite-*").OrderBy(Path.GetFileName, StringComparer.Ordinal)) {
				string id = Path.GetFileName(dir);
				if (mHeard.Contains(id) || !IsOpen(dir)) continue;
				mHeard.Add(id);
				string[] info = Info(dir);
				Participant inviter = Members(dir).FirstOrDefault(p => p.ParticipantId == info[3]) ?? new Participant(info[3], info[3]);
				Invitation invitation = new Invitation(id);
				Log(PlayerId + " is invited by " + inviter + " (" + id + ")");
				Call(() => mInvitations(invitation, false));
			}
		}

		/// <summary>The oldest room with this name prefix that another live player waits in, with room to spare.</summary>
		string OldestOpen(string prefix)
		{
			if (!Directory.Exists(Folder)) return null;
			foreach (string dir in Directory.GetDirectories(Folder, prefix + "*").OrderBy(Path.GetFileName, StringComparer.Ordinal))
				if (IsOpen(dir)) return dir;
			return null;
		}

		bool IsOpen(string dir)
		{
			string[] info = Info(dir);
			if (info == null || File.Exists(Path.Combine(dir, "closed")) || File.Exists(Member(dir, PlayerId))) return false;
			int count = Members(dir).Count;
			if (count == 0) {
				// Every member's program has ended: the room is left over from an earlier run.
				try { Directory.Delete(dir, true); } catch (IOException) { }
				return false;
			}
			return count <= int.Parse(info[2]);
		}

		static string[] Info(string dir)
		{
			try {
				string[] lines = File.ReadAllLines(Path.Combine(dir, "room.txt"));
				return lines.Length >= 4 ? lines : null;
			} catch (IOException) {
				return null;
			}
		}

		/// <summary>Members whose program still runs, sorted by id.</summary>
		static List<Participant> Members(string dir)
		{
			List<Participant> list = new List<Participant>();
			string[] files;
			try { files = Directory.GetFiles(dir, "*.member"); } catch (IOException) { return list; }
			foreach (string f in files) {
				string[] lines;
				try { lines = File.ReadAllLines(f); } catch (IOException) { continue; }
				if (lines.Length >= 2 && Alive(lines[0])) list.Add(new Participant(Path.GetFileNameWithoutExtension(f), lines[1]));
			}
			list.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
			return list;
		}

		static readonly Dictionary<int, KeyValuePair<bool, DateTime>> sAlive = new Dictionary<int, KeyValuePair<bool, DateTime>>();

		static bool Alive(string pidText)
		{
			int pid;
			if (!int.TryParse(pidText, out pid)) return false;
			if (pid == Environment.ProcessId) return true;
			KeyValuePair<bool, DateTime> seen;
			if (sAlive.TryGetValue(pid, out seen) && (DateTime.UtcNow - seen.Value).TotalSeconds < 1) return seen.Key;
			bool alive;
			try { using (System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(pid)) alive = !p.HasExited; }
			catch (Exception) { alive = false; }
			sAlive[pid] = new KeyValuePair<bool, DateTime>(alive, DateTime.UtcNow);
			return alive;
		}

		string[] Others(List<Participant> members)
		{
			return members.Where(p => p.ParticipantId != PlayerId).Select(p => p.ParticipantId).ToArray();
		}

		void Append(string room, string to, bool reliable, byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(0);
			w.Write(reliable);
			w.Write(PlayerId);
			w.Write(data.Length);
			w.Write(data);
			w.Flush();
			byte[] record = ms.ToArray();
			BinaryPrimitives.WriteInt32LittleEndian(record, record.Length - 4);
			for (int attempt = 0; ; attempt++) {
				try {
					// FileShare.None locks out the other writers while the record is appended.
					using (FileStream fs = new FileStream(Inbox(room, to), FileMode.Append, FileAccess.Write, FileShare.None))
						fs.Write(record, 0, record.Length);
					return;
				} catch (IOException e) {
					if (attempt >= 500) {
						Log("message to " + to + " lost: " + e.Message);
						return;
					}
					Thread.Sleep(1);
				}
			}
		}

		void ReadInbox(string room)
		{
			byte[] bytes;
			try {
				using (FileStream fs = new FileStream(Inbox(room, PlayerId), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) {
					if (fs.Length <= mReadOffset) return;
					fs.Seek(mReadOffset, SeekOrigin.Begin);
					bytes = new byte[fs.Length - mReadOffset];
					fs.ReadExactly(bytes);
				}
			} catch (IOException) {
				return;
			}
			// Only whole records are taken; a record being written is read on a later poll.
			int pos = 0;
			while (bytes.Length - pos >= 4) {
				int length = BinaryPrimitives.ReadInt32LittleEndian(bytes.AsSpan(pos));
				if (bytes.Length - pos - 4 < length) break;
				BinaryReader r = new BinaryReader(new MemoryStream(bytes, pos + 4, length));
				bool reliable = r.ReadBoolean();
				string sender = r.ReadString();
				byte[] data = r.ReadBytes(r.ReadInt32());
				pos += 4 + length;
				mReadOffset += 4 + length;
				Call(() => mListener.OnRealTimeMessageReceived(reliable, sender, data));
				if (mRoom != room) return;
			}
		}

		static string Member(string dir, string id) { return Path.Combine(dir, id + ".member"); }
		static string Inbox(string dir, string id) { return Path.Combine(dir, id + ".inbox"); }

		static void Log(string line) { Debug.Log("Play Games: " + line); }

		/// <summary>A failing callback is logged and the room goes on, as a failing script message does.</summary>
		static void Call(Action callback)
		{
			try {
				callback();
			} catch (Exception e) {
				if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.Log("Play Games: a room callback failed: " + e);
			}
		}
	}

	/// <summary>The hidden object whose Update polls the room clients once a frame.</summary>
	internal sealed class PlayGamesRoomHook : MonoBehaviour
	{
		static readonly List<RoomClient> sClients = new List<RoomClient>();
		static PlayGamesRoomHook sHook;

		internal static void Watch(RoomClient client)
		{
			if (!sClients.Contains(client)) sClients.Add(client);
			if (sHook == null) {
				GameObject go = new GameObject("PlayGamesRoom");
				sHook = go.AddComponent<PlayGamesRoomHook>();
				DontDestroyOnLoad(go);
			}
		}

		internal static void Unwatch(RoomClient client) { sClients.Remove(client); }

		void Update()
		{
			foreach (RoomClient client in sClients.ToArray()) {
				try {
					client.Poll();
				} catch (IOException e) {
					Debug.Log("Play Games: room poll failed: " + e.Message);
				}
			}
		}
	}
}
