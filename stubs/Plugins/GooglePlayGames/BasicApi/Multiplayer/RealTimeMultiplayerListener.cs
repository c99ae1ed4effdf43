// Stand-in for Google Play Games' real-time room listener, with the Participant and Invitation it hands out.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public class Participant
	{
		public Participant(string participantId, string displayName)
		{
			ParticipantId = participantId;
			DisplayName = displayName;
		}

		public string ParticipantId { get; private set; }
		public string DisplayName { get; private set; }

		public override string ToString() { return ParticipantId + " (" + DisplayName + ")"; }
	}

	/// <summary>
	/// Only the id; the plugin's Invitation also gives inviter, type and variant.
	/// </summary>
	public class Invitation
	{
		public Invitation(string invitationId)
		{
			InvitationId = invitationId;
		}

		public string InvitationId { get; private set; }
	}
}
