/*
 * Instantly runs the Expendable action through the game controller, passing the caster as attacker
 * and the ability's target as defender in ActionKickUnit's KickActionParams; every effect comes
 * from that action.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityExpendable : AbilityInstant
    {
        public AbilityExpendable()
        {
        }

        protected override void InstantDo()
        {
            var kickParams = new KickActionParams {attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId};
            GameController.ExecuteAction(ActionType.Expendable, kickParams);
        }
    }
}
