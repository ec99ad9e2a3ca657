/*
 * Plain data object holding a user id and a uuid string.
 */
namespace Assets.Scripts.Tools
{
    public class LogInSavedData
    {
        public string userId = string.Empty;
        public string uuid = string.Empty;
    }
}
