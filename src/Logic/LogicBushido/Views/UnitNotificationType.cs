namespace Assets.Logic.LogicBushido.Views
{
    /// <summary>
    /// Notice shown over a unit (ShowNotification).
    /// </summary>
    public enum UnitNotificationType
    {
        NoPlaceForToken,
        Oppotunity,
        Trap
    }
}
