/*
 * Lists the caster's own hex first, then the hexes of its neighbouring allies that this ability
 * may affect. Each ally's hex is found on the map by the ally's unique id.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class NeighborAndSelfUnit : AbstractAbilityTargeter
    {
        public NeighborAndSelfUnit(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            Unit selectedUnit = GameState.Instance.DynamycMap.GetUnitOnHex(hex);
            List<Unit> unitsInRadius = GameState.Instance.DynamycMap.GetNeighboursAllies(selectedUnit);
            List<Hex> retHex = new List<Hex>();
            // The caster's hex is added without any check, so the result is never empty and the
            // caster is not tested with CantUseAbilityOnUnit.
            retHex.Add(hex);

            foreach (Unit unit in unitsInRadius)
            {
                // Allies barred from this ability type are skipped rather than removed later.
                if (unit.CantUseAbilityOnUnit(_abilityType))
                    continue;

                retHex.Add(GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId));
            }

            return retHex;
        }
    }
}
