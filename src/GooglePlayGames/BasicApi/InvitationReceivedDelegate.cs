using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Invitation received callback in the listener.
    ///
    /// The callback will be invoked when there is an invitation that has been
    /// sent to the user by another user. The parameter shouldAutoAccept
    /// indicates whether or not the app should take action based on
    /// the user's recent actions in the game.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation,
        bool shouldAutoAccept);
}
