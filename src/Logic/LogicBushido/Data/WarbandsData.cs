/*
 * Holds a warband list, starting empty, and a MaxCount that the constructor sets to 3.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class WarbandsData
    {
        public WarbandsData()
        {
            MaxCount = 3;
            Items = new List<WarbandData>();
        }

        public int MaxCount;
        public List<WarbandData> Items;
    }
}
