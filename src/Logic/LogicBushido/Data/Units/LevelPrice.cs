/*
 * Holds a price for each level number, keyed by level.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.Units
{
    public class LevelPrice
    {
        public Dictionary<int, int> LvlPrices;
    }
}
