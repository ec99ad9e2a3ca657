/*
 * Starts the WellSetStrike action, with the ability's own unit as attacker and its target unit as
 * defender. No callback is passed, and all of the effect is left to that action.
 */
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Верно рассчитанный удар (Well-setstrike)
    /// </summary>
    public class AbilityWellSetStrike : AbilityInstant
    {
        protected override void InstantDo()
        {
            var parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            GameController.ExecuteAction(Action.ActionType.WellSetStrike, parameters, null);
        }
    }
}
