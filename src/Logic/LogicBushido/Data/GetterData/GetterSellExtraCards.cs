/*
 * Result of selling extra cards: dust, deleted card ids, the warband list, and separate PvE and
 * arena warbands.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterSellExtraCards
    {
        public int Dust;
        public List<string> CardsDeleted;
        public List<WarbandData> Warbands;
        public WarbandData PVEWarband;
        public WarbandData ArenaWarband;
    }
}
