/// <summary>
/// Holds one compile-time achievement id string, declared in the global namespace.
/// </summary>
public static class GPGSIds
{
    public const string achievement_test = "ACHIEVEMENT_ID_TEST";
}
