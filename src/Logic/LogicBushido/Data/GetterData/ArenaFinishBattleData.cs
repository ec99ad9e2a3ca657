/*
 * Arena part of a battle result: the arena's dynamic data and a map of chest ids.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class ArenaFinishBattleData
    {
        public ArenaDataDynamic Data;
        public Dictionary<string, string> ChestIds;
    }
}
