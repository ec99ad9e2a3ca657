/*
 * Starts the Tornado action with the ability's own unit as attacker and its target unit as
 * defender, and passes no callback. All of the effect is left to that action.
 */
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Вихрь (Tornado)
    /// </summary>
    public class AbilityTornado : AbilityInstant
    {
        protected override void InstantDo()
        {
            var parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            GameController.ExecuteAction(Action.ActionType.Tornado, parameters, null);
        }
    }
}
