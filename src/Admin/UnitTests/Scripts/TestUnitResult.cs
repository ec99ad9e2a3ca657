/*
 * Plain data holder for one unit's state in a test: dice counts, hex position, ability and effect
 * lists, and named in-game stats.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;


namespace Assets.Admin.UnitTests.Scripts
{
    public class TestUnitResult
    {
        public string uniqId = string.Empty;
        /// <summary>
        /// Dice counts start at -1 and the hex at (-100, -100), not zero.
        /// </summary>
        public int AttackDiceCount = -1;
        public int DefendDiceCount = -1;
        public Hex UnitHex = new Hex(-100, -100);
        public List<AbilityType> ApplyedAbilities = new List<AbilityType>();
        public List<AbilityType> ApplyedAbilitiesNot = new List<AbilityType>();
        public List<string> ApplyedEffects = new List<string>();
        public List<string> ApplyedEffectsNot = new List<string>();
        public Dictionary<string,int> InGameStats = new Dictionary<string, int>();
    }
}
