/*
 * Reward kind: UNIT as 0, which is the default, or CARD as 1.
 */
namespace Assets.Logic.LogicBushido.Data.Shop
{
    public enum RewardType
    {
        UNIT = 0,
        CARD = 1,
    }
}
