namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Whether the map takes the player's clicks; animations block control while they play.
    /// </summary>
    public enum ViewState
    {
        Waiting,
        BlockControl,
        // Control given back is the waiting state in which the map takes clicks.
        OnControl = Waiting
    }
}
