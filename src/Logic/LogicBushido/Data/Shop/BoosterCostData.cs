/*
 * Booster price held as two int amounts, Coins and Real.
 */
namespace Assets.Logic.LogicBushido.Data.Shop
{
    public struct BoosterCostData
    {
        public int Coins;
        public int Real;
    }
}
