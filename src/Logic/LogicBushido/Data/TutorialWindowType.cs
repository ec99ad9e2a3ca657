/*
 * Six tutorial window kinds, values 0 to 5, with Hex first.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum TutorialWindowType
    {
        Hex = 0,
        Unit = 1,
        Moral = 2,
        Card = 3,
        TimeLine = 4,
        CharInfo = 5,
    }
}
