/*
 * Keeps the allies standing next to the given hex, minus any whose unit blocks the ability. The
 * ally list is taken for the room's selected unit, not for the unit on the given hex.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class OneHexAllyTargeter : AbstractAbilityTargeter
    {
        public OneHexAllyTargeter(AbilityType abilitytype)
            : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> ret = GameState.Instance.DynamycMap.GetAllyUnitHexForUnit(GameState.Instance.CurrentRoom.GetSelectedUnit);
            
            // Distances above 1 go, which leaves distance 0 and 1.
            ret.RemoveAll(
                x => MapData.GetDistanceBetweenHex(hex, x) > 1);

            // Removing the given hex itself leaves only hexes at distance exactly 1.
            ret.RemoveAll(
                x => x == hex);

            // Each remaining hex came from the ally list, so a unit is read from it directly.
            ret.RemoveAll(
                x =>GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(this._abilityType));

            return ret;
        }
    }
}
