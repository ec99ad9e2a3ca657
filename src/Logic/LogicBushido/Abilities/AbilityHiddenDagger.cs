/*
 * Instantly runs a HiddenDaggerAbility action with the owner as attacker and the ability's target
 * as defender. All other kick parameters keep their defaults.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHiddenDagger : AbilityInstant
    {
        public AbilityHiddenDagger()
        {
        }

        protected override void InstantDo()
        {
            GameController.ExecuteAction(ActionType.HiddenDaggerAbility, new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            });
        }
    }
}
