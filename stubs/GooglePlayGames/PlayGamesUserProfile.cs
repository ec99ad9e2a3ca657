// Stand-in for Google Play Games' GooglePlayGames.PlayGamesUserProfile (the base of the Player class kept in src/).
namespace GooglePlayGames
{
    public partial class PlayGamesUserProfile
    {
        /// <summary>Protected rather than internal: the one subclass lives in the game's assembly.</summary>
        protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
        }
    }
}
