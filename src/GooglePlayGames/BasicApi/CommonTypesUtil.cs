namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Utility methods to convert between auto-generated types and the public API types.
    /// </summary>
    public class CommonTypesUtil
    {
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Only positive status codes count as success; zero and negatives fail.
            return (int)status > 0;
        }
    }
}
