// Stand-in for the DevToDev SDK's DevToDev.Analytics: analytics calls do nothing.
namespace DevToDev
{
    public static partial class Analytics
    {
        public static string ApplicationVersion
        {
            set { }
        }

        public static string UserId
        {
            set { }
        }

        /// <summary>
        /// Both keys are ignored here, while the real SDK starts its analytics session with them.
        /// </summary>
        public static void Initialize(string androidAppId, string androidSecret)
        {
        }

        public static void LevelUp(int level)
        {
        }

        public static void Tutorial(int state)
        {
        }
    }
}
