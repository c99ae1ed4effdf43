// Stand-in for Google Play Games' platform: sign-in from a setting, recorded reports, and a real-time room on this machine.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform sInstance;
		readonly PlayGamesLocalUser mLocalUser;
		RoomClient mClient;

		/// <summary>Reported achievements (id to progress) and scores (leaderboard to last score).</summary>
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		PlayGamesPlatform() { mLocalUser = new PlayGamesLocalUser(this); }

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { if (sInstance == null) sInstance = new PlayGamesPlatform(); return sInstance; }
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return mLocalUser; } }

		/// <summary>The room client of the player the settings name (made anew when the settings change).</summary>
		public RoomClient RealTime
		{
			get
			{
				if (mClient == null || mClient.PlayerId != PlayGamesSettings.PlayerId
				    || mClient.DisplayName != PlayGamesSettings.DisplayName || mClient.Folder != PlayGamesSettings.RoomFolder) {
					InvitationReceivedDelegate invitations = null;
					if (mClient != null) { invitations = mClient.InvitationDelegate; mClient.Forget(); }
					mClient = new RoomClient(PlayGamesSettings.PlayerId, PlayGamesSettings.DisplayName, PlayGamesSettings.RoomFolder);
					if (invitations != null) mClient.InvitationDelegate = invitations;
				}
				return mClient;
			}
		}

		public string GetUserId()
		{
			return mLocalUser.authenticated ? mLocalUser.id : "0";
		}

		public void SignOut()
		{
			mLocalUser.SignOut();
			Debug.Log("Play Games: signed out");
		}

		/// <summary>Registered delegates hear of each open invitation of another player (once).</summary>
		public void RegisterInvitationDelegate(InvitationReceivedDelegate deleg)
		{
			RealTime.InvitationDelegate = deleg;
		}

		/// <summary>
		/// Only logs the count of reported achievements; the plugin opens the Play Games
		/// achievements screen instead.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games: achievements screen (" + Achievements.Count + " reported)");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Play Games: leaderboards screen (" + Scores.Count + " reported)");
		}

		/// <summary>
		/// Stores the progress and reports success at once, with no sign-in check and no call to
		/// the service; the plugin sends it to Play Games, and its callback can report false.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Achievements[achievementID] = progress;
			Debug.Log("Play Games: achievement " + achievementID + " progress " + progress);
			if (callback != null) callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Scores[board] = score;
			Debug.Log("Play Games: score " + score + " on " + board);
			if (callback != null) callback(true);
		}
	}

	/// <summary>Signs in at once as the player the settings name.</summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform mPlatform;
		bool mAuthenticated;
		string mId = "", mName = "";

		internal PlayGamesLocalUser(PlayGamesPlatform platform) { mPlatform = platform; }

		public string id { get { return mId; } }
		public bool authenticated { get { return mAuthenticated; } }

		public void Authenticate(Action<bool> callback)
		{
			Authenticate(callback, false);
		}

		/// <summary>
		/// Succeeds at once as the player the settings name and ignores silent; the plugin goes
		/// through a Google sign-in, which can fail.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			RoomClient client = mPlatform.RealTime;
			mId = client.PlayerId;
			mName = client.DisplayName;
			mAuthenticated = true;
			Debug.Log("Play Games: signed in as " + mId + " (" + mName + ")");
			if (callback != null) callback(true);
		}

		internal void SignOut() { mAuthenticated = false; }
	}
}
