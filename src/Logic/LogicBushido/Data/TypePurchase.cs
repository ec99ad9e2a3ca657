/*
 * Purchase currency choice passed to EmitController.BuyBooster: BY_REAL as 0 or BY_COINS as 1.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum TypePurchase
    {
        BY_REAL = 0,
        BY_COINS = 1,
    }
}
