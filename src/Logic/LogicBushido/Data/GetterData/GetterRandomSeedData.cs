/*
 * Carries a single integer random seed.
 */
namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterRandomSeedData
    {
        public int RandomSeed;
    }
}
