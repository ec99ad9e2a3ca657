/*
 * One-shot ability that runs the Bump action with this ability's unit as attacker and its chosen
 * target as defender; the action does all the work.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    /// move back enemy in not occupied cell
    /// </summary>
    internal class AbilityBump : AbilityInstant
    {
        public AbilityBump() : base()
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

            GameController.ExecuteAction(ActionType.Bump, param);
        }
    }
}
