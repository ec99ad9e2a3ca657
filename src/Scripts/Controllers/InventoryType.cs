namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// What the shop inventory page lists.
    /// </summary>
    public enum InventoryType
    {
        Units,
        Cards
    }
}
