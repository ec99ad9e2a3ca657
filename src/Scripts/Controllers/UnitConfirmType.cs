namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Mark shown over a unit; UnitView.Confirm picks the sprite named "confirm_" + the value name.
    /// </summary>
    public enum UnitConfirmType
    {
        @not,
        shot,
        attack,
        card
    }
}
