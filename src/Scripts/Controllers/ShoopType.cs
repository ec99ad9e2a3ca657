namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Shop page; the value is also the index of its toggle in ShoopController.Toggles.
    /// </summary>
    public enum ShoopType
    {
        Boosters,
        CurrentUnits,
        CurrentCards,
        Scenarios,
        Orders
    }
}
