/*
 * Turns an aggressive thrust into a GameController action of type AgressiveThrust, with the owner
 * as attacker and Data.TargetUnitUniqId as defender. The action does all the resolution; this
 * class only builds its parameters.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAgressiveThrust : AbilityInstant
    {
        public AbilityAgressiveThrust() : base()
        {

        }

        protected override void InstantDo()
        {
            GameController.ExecuteAction(ActionType.AgressiveThrust, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            });
        }
    }
}
