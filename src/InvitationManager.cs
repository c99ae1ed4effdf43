using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Listens for multiplayer invitations and keeps the last one received. Menu.Start calls Setup.
/// </summary>
public class InvitationManager
{
	private static InvitationManager sInstance = new InvitationManager();
	private Invitation mInvitation = null;

	public static InvitationManager Instance
	{
		get { return sInstance; }
	}

	/// <summary>
	/// The last invitation received, or null.
	/// </summary>
	public Invitation LastInvitation
	{
		get { return mInvitation; }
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
		mInvitation = invitation;
	}
}
