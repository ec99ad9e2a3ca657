// Stand-in for Google Play Games' GooglePlayGames.BasicApi.PlayGamesClientConfiguration and its Builder.
namespace GooglePlayGames.BasicApi
{
    public partial struct PlayGamesClientConfiguration
    {
        public partial class Builder
        {
            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public Builder RequestIdToken()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                // Returns a blank configuration; the real Build keeps the builder's requests.
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
