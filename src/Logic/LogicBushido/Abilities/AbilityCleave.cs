/*
 * One-shot ability that runs the Cleave action with this ability's unit as attacker and its chosen
 * target as defender.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    internal class AbilityCleave : AbilityInstant
    {
        public AbilityCleave()
            : base()
        {
        }

        protected override void InstantDo()
        {
            // Both ids come from the ability's own data.
            KickActionParams param = new KickActionParams()
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            };

            GameController.ExecuteAction(ActionType.Cleave, param);
        }
    }
}
