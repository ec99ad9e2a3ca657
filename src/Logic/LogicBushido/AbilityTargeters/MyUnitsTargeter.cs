/*
 * Returns the hexes of the allies of the unit on the given hex, as the map reports them, without
 * those whose units block this ability.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    class MyUnitsTargeter : AbstractAbilityTargeter
    {
        public MyUnitsTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> hexes = GameState.Instance.DynamycMap.GetAllyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));

            // Filters the list the map returned in place; empty hexes are never removed by this
            // test.
            hexes.RemoveAll(
                x =>
                    GameState.Instance.DynamycMap.GetUnitOnHex(x) != null &&
                    GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));

            return hexes;
        }
    }
}
