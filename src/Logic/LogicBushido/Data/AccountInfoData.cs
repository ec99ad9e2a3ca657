/*
 * Identifiers linking an account to its device and to Apple, Steam and Android.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class AccountInfoData
    {
        public string DeviceId;
        public string AppleId;
        public string SteamId;
        public string AndroidId;
    }
}
