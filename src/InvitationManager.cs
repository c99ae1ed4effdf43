using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Listens for multiplayer invitations. Menu.Start calls Setup.
/// </summary>
public class InvitationManager
{
	private static InvitationManager sInstance = new InvitationManager();

	public static InvitationManager Instance
	{
		get { return sInstance; }
	}

	/// <summary>
	/// Registers the invitation handler with the game service.
	/// </summary>
	public void Setup()
	{
		PlayGamesPlatform.Instance.RegisterInvitationDelegate(OnInvitationReceived);
	}

	private void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
	{
	}
}
