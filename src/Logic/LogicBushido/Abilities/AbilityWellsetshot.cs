/*
 * Starts the WellSetShot action, with the ability's own unit as attacker and its target unit as
 * defender. No callback is passed, and the action does all the work.
 */
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Верно заданый выстрел (Wellsetshot)
    /// </summary>
    public class AbilityWellsetshot : AbilityInstant
    {
        protected override void InstantDo()
        {
            var parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            GameController.ExecuteAction(Action.ActionType.WellSetShot, parameters, null);
        }
    }
}
