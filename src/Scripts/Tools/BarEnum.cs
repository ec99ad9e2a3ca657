namespace Assets.Scripts.Tools
{
    /// <summary>
    /// The unit stat a health bar segment shows.
    /// </summary>
    public enum BarEnum
    {
        Toughness,
        Armor
    }
}
