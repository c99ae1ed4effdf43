// Stand-in setting for Google Play Games: who signs in and which folder holds the rooms shared by players on this machine.
using System;
using System.IO;

namespace GooglePlayGames
{
	/// <summary>
	/// Defaults come from PLAYGAMES_PLAYER ("id" or "id:Display Name", default "player1") and
	/// PLAYGAMES_ROOM (default playgames-rooms in the temp folder). The start may set them.
	/// </summary>
	public static class PlayGamesSettings
	{
		public static string PlayerId;
		public static string DisplayName;
		public static string RoomFolder;

		static PlayGamesSettings()
		{
			string player = Environment.GetEnvironmentVariable("PLAYGAMES_PLAYER");
			SetPlayer(string.IsNullOrEmpty(player) ? "player1" : player);
			RoomFolder = Environment.GetEnvironmentVariable("PLAYGAMES_ROOM");
			if (string.IsNullOrEmpty(RoomFolder)) RoomFolder = Path.Combine(Path.GetTempPath(), "playgames-rooms");
		}

		/// <summary>Sets PlayerId and DisplayName from "id" or "id:Display Name".</summary>
		public static void SetPlayer(string idAndName)
		{
			int colon = idAndName.IndexOf(':');
			PlayerId = colon < 0 ? idAndName : idAndName.Substring(0, colon);
			DisplayName = colon < 0 ? idAndName : idAndName.Substring(colon + 1);
		}
	}
}
