namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Represents a player in a game. This class declares accessor methods for the
    /// player's unique identifier, public profile information (such as display name
    /// and avatar image), and player properties.
    /// </summary>
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Adds nothing to the base profile; the internal constructor keeps creation inside this
        /// assembly.
        /// </summary>
        internal Player(string displayName, string playerId, string avatarUrl) :
            base(displayName, playerId, avatarUrl)
        {
        }
    }
}
