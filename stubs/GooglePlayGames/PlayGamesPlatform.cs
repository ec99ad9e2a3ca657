// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform: nobody is signed in, so there is no id token.
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public partial class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;

        private PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        /// <summary>Not signed in: null.</summary>
        public string GetIdToken()
        {
            return null;
        }
    }
}
