/*
 * Nine target highlight groups, 0 to 8, with All both first and the zero default.
 */
namespace Assets.Logic.LogicBushido.Data.Cards
{
    public enum CardTargetVisualType
    {
        All = 0,
        Enemy = 1,
        Alies = 2,
        AllEnemy = 3,
        AllAlies = 4,
        Moral = 5,
        Cards = 6,
        AllCards = 7,
        Current = 8,
    }
}
