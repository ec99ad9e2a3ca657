/*
 * Hands a battering-ram attack to GameController as a BatteringRam action, with the owner as
 * attacker and the target unit as defender. The action resolves all of its effects.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBatteringRam : AbilityInstant
    {
        public AbilityBatteringRam() : base()
        {

        }

        protected override void InstantDo()
        {
            // Only the attacker and defender ids are filled in KickActionParams.
            GameController.ExecuteAction(ActionType.BatteringRam, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            });
        }
    }
}
