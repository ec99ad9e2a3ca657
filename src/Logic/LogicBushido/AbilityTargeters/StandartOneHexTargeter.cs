/*
 * Takes the room's current list of enemy hexes in melee reach and removes those whose unit blocks
 * this ability. The given hex is not used.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class StandartOneHexTargeter : AbstractAbilityTargeter
    {
        public StandartOneHexTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> ret = GameState.Instance.CurrentRoom.GetCurrentEnemyUnitHexListMelee();

            // Filters the room's list in place and reads each unit with no null check.
            ret.RemoveAll(
                x =>
                    GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(this._abilityType));

            return ret;
        }
    }
}
