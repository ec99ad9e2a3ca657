/*
 * Holds a list of ability types and a list of card ids, with no logic.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.Data.Units
{
    public class UnitClassData
    {
        public List<AbilityType> AbilityId;
        public List<string> CardsId;
    }
}
