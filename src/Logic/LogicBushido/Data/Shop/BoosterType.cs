/*
 * Booster kinds: Unit as 0, the default, then Order as 1 and Campaign as 2.
 */
namespace Assets.Logic.LogicBushido.Data.Shop
{
    public enum BoosterType
    {
        Unit = 0,
        Order = 1,
        Campaign = 2,
    }
}
