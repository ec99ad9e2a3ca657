using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Пикирование.
    ///     Когда этот юнит атакует, он пикирует на цель. Враг может быть повернут лицом в любом направлении,
    ///     когда этот юнит атакует, не зависимо от совей ориентации, но перед атакой вы должны указать направление пикирования.
    ///     Напротив того, что бы наносить на один урон меньше, если цель повернута лицом к атакующему юниту
    ///     или на один урон больше, если целью к атакующему стоит спиной,
    ///     существует по-прежнему. Эта способность на обязывает вас указать с какой стороны вы пикируете на ваши цели,
    ///     т.к. в любом случае эффект будет одинаковым.
    /// </summary>
    public class AbilitySwoop : AbilityInstant
    {
        /// <summary>
        /// Builds a kick action with this unit as attacker and the chosen target as defender; the
        /// facing rules described above are applied by the SwoopAbility action itself, not here.
        /// </summary>
        protected override void InstantDo()
        {
            KickActionParams parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            // The third argument is passed as null, so no callback runs after the action
            // completes.
            GameController.ExecuteAction(ActionType.SwoopAbility, parameters, null);
        }
    }
}
