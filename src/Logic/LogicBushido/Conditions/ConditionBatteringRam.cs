/*
 * Checks whether the ability's target can be reached by BatteringRam. The targeter for that
 * ability type lists the hexes available from the attacker's hex, and the condition passes when
 * the target's hex is among them and the target is an enemy of the attacker.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.AbilityTargeters;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionBatteringRam : Condition
    {
        public ConditionBatteringRam(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var attacker = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            var targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.TargetUnitUniqId);
            var targeter = AbilityTargeterFactory.GetAvailableHexGetter(AbilityType.BatteringRam);
            var availableHexes = targeter.GetAvailableHexs(GameState.Instance.DynamycMap.GetUnitHex(attacker.UniqId));
            if (availableHexes.Any(x => x == GameState.Instance.DynamycMap.GetUnitHex(targetUnit.UniqId)) && targetUnit.IsEnemy(attacker))
            {
                return true;
            }
            return false; 
        }
    }
}
