namespace Assets.Scripts.Data
{
    /// <summary>
    /// What a campaign shop item sells: a card, or the revival of a fallen unit.
    /// </summary>
    public enum ItemType
    {
        Card,
        ReviveUnit
    }
}
