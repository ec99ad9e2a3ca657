/*
 * Per-round record of attack counts by and against each key, and of the abilities applied during
 * the round.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.Data
{
    public class RoundInfo
    {
        public Dictionary<string, int> AttackBy;
        public Dictionary<string, int> AttackTo;
        public Dictionary<string, Ability> abilityesApplyed;
    }

}
