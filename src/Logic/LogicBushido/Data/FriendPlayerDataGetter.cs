/*
 * Holds a friend's nickname, level and Steam account id.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class FriendPlayerDataGetter
    {
        public string Nickname;
        public int Level;
        public ulong SteamId;
    }
}
