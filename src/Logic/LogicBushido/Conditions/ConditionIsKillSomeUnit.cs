/*
 * Returns true when the ability owner is the live side of the current attack and the other side is
 * either absent or no longer live.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    internal class ConditionIsKillSomeUnit : Condition
    {
        public ConditionIsKillSomeUnit(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var attacker = GameState.Instance.DynamycMap.GetAttackUnit();
            var defender = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            // A live attacker takes precedence. In that case only the attacker can qualify, and a
            // live defender makes the result false.
            if (attacker != null && attacker.IsLive)
                return attacker.UniqId.Equals(_data.UnitUniqId) && (defender == null || !defender.IsLive);
            else if (defender!= null && defender.IsLive)
                return defender.UniqId.Equals(_data.UnitUniqId) && (attacker == null || !attacker.IsLive);

            return false;
        }
    }
}
