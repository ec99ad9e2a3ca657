/*
 * Unit quality runs from Common as 2 to Legend as 5; default(Quality) is 0, which has no name.
 */
namespace Assets.Logic.LogicBushido.Data.Units
{
    public enum Quality
    {
        Common = 2,
        Rare = 3,
        Epic = 4,
        Legend = 5,
    }
}
