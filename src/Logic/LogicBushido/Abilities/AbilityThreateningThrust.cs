using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Устрашающий выпад (Threatening thrust)
    ///     Когда юнит имеет способность "Парирование" или "погружатель", может обойти "Устрашающий выпад",
    ///     сталкивая действие и успешно атакуя их, как в случае "сильного укола". Однако, если две из их способностей
    ///     должны отклонить "Устрашающий выпад", "анти-погружатель" не активируется и "укол" будет блокировать все действия.
    /// </summary>
    public class AbilityThreateningThrust : AbilityInstant
    {
        /// <summary>
        /// Only packages attacker and defender; how parry and deep thrust are overcome is decided
        /// inside the ThreateningThrust action.
        /// </summary>
        protected override void InstantDo()
        {
            var parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            // No callback is passed, so nothing runs after the action finishes.
            GameController.ExecuteAction(ActionType.ThreateningThrust, parameters, null);
        }
    }
}
