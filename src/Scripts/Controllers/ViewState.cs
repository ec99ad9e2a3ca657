namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Whether the map takes the player's clicks; animations block control while they play.
    /// </summary>
    public enum ViewState
    {
        Waiting,
        BlockControl,
        OnControl
    }
}
