/*
 * Holds level-up rewards from a battle; Level starts at -1 and Chests starts as an empty map.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class EndBattleLevelUpData
    {
        public int Level = -1;
        public int Experience;
        public int Coins;
        public Dictionary<string, string> Chests = new Dictionary<string, string>();
    }
}
