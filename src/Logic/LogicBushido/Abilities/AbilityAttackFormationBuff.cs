/*
 * In the round, this buff scales with how many allies stand next to the owner. The neighbour count
 * becomes part of the effect name added to the unit.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAttackFormationBuff : AbilityOnceOnCurrentRound
    {
        public AbilityAttackFormationBuff() : base() { }

        protected override void OnceOnCurrentRoundDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            List<Unit> alliesUnits = GameState.Instance.DynamycMap.GetNeighboursAllies(unit);

            if (alliesUnits.Count > 0)
            {
                // The suffix is the neighbour count, so 3 adjacent allies add "sdb3". With no
                // neighbours, no effect is added.
                unit.AddEffect(Id, "sdb" + alliesUnits.Count);
            }
        }
    }
}
