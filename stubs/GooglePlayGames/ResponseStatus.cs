// Stand-in for Google Play Games' GooglePlayGames.BasicApi.ResponseStatus (positive values are successes).
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1
    }
}
