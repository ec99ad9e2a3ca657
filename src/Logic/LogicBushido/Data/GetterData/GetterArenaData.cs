/*
 * Pairs a coin count with the arena's dynamic data.
 */
namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterArenaData
    {
        public int Coins;
        public ArenaDataDynamic ArenaData;
    }
}
