using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    /// Use Capture
    /// </summary>
    public class AbilityCapture : AbilityInstant
    {
        public AbilityCapture() : base()
        {
        }

        /// <summary>
        /// Runs the capture action, with this unit as attacker and the chosen target as
        /// defender.
        /// </summary>
        protected override void InstantDo()
        {
            KickActionParams param = new KickActionParams()
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            };

            GameController.ExecuteAction(ActionType.Capture, param);
        }
    }
}
