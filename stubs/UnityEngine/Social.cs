// Stand-in for Unity's Social API: calls are handed to the active platform; with none activated a plain one logs and answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	/// <summary>
	/// Unity's ISocialPlatform declares more members, such as loading achievements, scores and
	/// users; this stub has only the local user and reporting.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}

	/// <summary>The platform in use until another is activated: nobody signs in and nothing is reported.</summary>
	internal class NoSocialPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Social: no platform is active, sign-in fails");
			if (callback != null) callback(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social: no platform is active, achievement " + achievementID + " not reported");
			if (callback != null) callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social: no platform is active, score " + score + " for " + board + " not reported");
			if (callback != null) callback(false);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			// Unity starts with a platform picked for the build target, while this stub falls back
			// on first use to one whose every call fails.
			get { if (active == null) active = new NoSocialPlatform(); return active; }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}
	}
}
