/*
 * Exposes reading, storing and deleting a saved user record through the public Bind methods, each
 * of which only forwards to a private static method; here the getter returns an empty string and
 * the setter and deleter do nothing.
 */
namespace Assets.Scripts.Apple
{
    public class KeyChain
    {
        public KeyChain()
        {
        }

        static string getKeyChainUser() { return string.Empty; }
        static void setKeyChainUser(string userId, string uuid) { }
        static void deleteKeyChainUser() { }

        public static string BindGetKeyChainUser() { return getKeyChainUser(); }

        public static void BindSetKeyChainUser(string userId, string uuid) { setKeyChainUser(userId, uuid); }

        public static void BindDeleteKeyChainUser() { deleteKeyChainUser(); }
    }
}
