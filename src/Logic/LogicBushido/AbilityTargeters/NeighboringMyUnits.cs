/*
 * Lists the hexes of the caster's neighbouring allies that this ability may affect. Each hex is
 * found on the map from the unit's unique id.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class NeighboringMyUnits : AbstractAbilityTargeter
    {
        public NeighboringMyUnits(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            Unit selectedUnit = GameState.Instance.DynamycMap.GetUnitOnHex(hex);
            List<Unit> unitsInRadius = GameState.Instance.DynamycMap.GetNeighboursAllies(selectedUnit);
            // Starts empty and gets no caster hex, so the result is empty when no neighbouring
            // ally qualifies.
            List<Hex> retHex = new List<Hex>();

            foreach (Unit unit in unitsInRadius)
            {
                // Barred allies are skipped before their hex is looked up.
                if (unit.CantUseAbilityOnUnit(_abilityType))
                    continue;

                retHex.Add(GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId));
            }

            return retHex;
        }
    }
}
