// Stand-in for Unity's UnityEngine.Social (Game Center / Google Play sign-in and achievements): nobody is signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static partial class Social
    {
        private static readonly SignedOutLocalUser s_LocalUser = new SignedOutLocalUser();

        public static ILocalUser localUser
        {
            get { return s_LocalUser; }
        }

        /// <summary>No platform is signed in, so progress is not reported: the callback gets false.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
                callback(false);
        }

        /// <summary>The local user of a platform nobody signs in to: authentication always fails.</summary>
        private sealed partial class SignedOutLocalUser : ILocalUser
        {
            public string userName
            {
                get { return string.Empty; }
            }

            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                    callback(false);
            }
        }
    }
}
