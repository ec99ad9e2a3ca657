/*
 * Passes when the ability's own unit is alive and in Shoot or Kick state, and the unit in Target
 * state is alive with a configured Tier of at most _warpoint.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using static Assets.Logic.LogicBushido.Data.Game;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionAbilityRightChoice : Condition
    {
        /// <summary>
        /// Inclusive ceiling, compared with the config Tier looked up by the target's UnitCode:
        /// Tier 2 passes and Tier 3 fails.
        /// </summary>
        private int _warpoint = 2;

        public ConditionAbilityRightChoice(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null || !unit.IsLive)
                return false;
            if (unit.GetState() != UnitState.Shoot && unit.GetState() != UnitState.Kick)
                return false;
            Unit target = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            if (target != null && target.IsLive && I.Config.Units[target.UnitCode].Tier <= _warpoint)
                return true;
            return false;
        }
    }
}
