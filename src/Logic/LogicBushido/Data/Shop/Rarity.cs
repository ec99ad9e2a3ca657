/*
 * Four rarity tiers, from COMMON as 0 up to EPIC as 3.
 */
namespace Assets.Logic.LogicBushido.Data.Shop
{
    public enum Rarity
    {
        COMMON = 0,
        ADVANCED = 1,
        RARE = 2,
        EPIC = 3,
    }
}
