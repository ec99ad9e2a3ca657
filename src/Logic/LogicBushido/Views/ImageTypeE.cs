namespace Assets.Logic.LogicBushido.Views
{
    /// <summary>
    /// Icon shown next to a flying number (FlyText).
    /// </summary>
    public enum ImageTypeE
    {
        Health,
        Armor,
        Heal,
        Moral
    }
}
