// Stand-in for Unity's UnityEngine.SocialPlatforms.IUserProfile and ILocalUser.
using System;

namespace UnityEngine.SocialPlatforms
{
    public partial interface IUserProfile
    {
        string userName { get; }
    }

    public partial interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);

        bool authenticated { get; }
    }
}
