using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Укол (Thrust)
    ///     Когда юнит имеет способность "Парирование" или "погружатель", может обойти "парирование", сталкивая действие и
    ///     успешно атакуя их, как в случае "глубокого погружения".
    ///     Однако, если двое из их способностей должны отклонить "укол", "анти-погружатель" не активируется и "укол" будет
    ///     блокировать все действия.
    /// </summary>
    public class AbilityThrust : AbilityInstant
    {
        /// <summary>
        /// Only forwards attacker and defender; the rules for bypassing parry are applied by the
        /// Thrust action.
        /// </summary>
        protected override void InstantDo()
        {
            var parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            // A null callback means there is no follow-up after resolution.
            GameController.ExecuteAction(ActionType.Thrust, parameters, null);
        }
    }
}
