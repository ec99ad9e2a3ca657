using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Такудори (Tasudori)
    ///     Эффект. Юнит, который выполняет "арест", наносит 1 урон арестованной цели в начале раунда противника.
    ///     Распространение. Даже если юнит, который всё ещё удерживает "арест", был атакован или "повален" во время раунда
    ///     игрока,
    ///     "захват" блокирует его раунд и юнит, который удерживает "арест" выполнит "арест" снова и нанесет 1 урон.
    ///     Контрмеры. "Арест" больше не имеет эффекта как только 1 урон будет нанесен юниту - затем он может,
    ///     например, выполнить "Слом" или другую активную или боевую способность.
    ///     "Такудори" отменяет "арест" любого юнита(одного), имеющего способность "адзи", в другом раунде.
    /// </summary>
    public class AbilityTasudori : AbilityOnceOnTurn
    {
        public override bool IsNeedToDelete()
        {
            return false;
        }

        /// <summary>
        /// Runs at most once per turn, and only when this unit is the current attacker.
        /// </summary>
        protected override void OnceOnTurnDo()
        {
            var unit = GameState.Instance.DynamycMap.GetAttackUnit();
            // Another unit attacking this turn must not trigger the hold damage, so only our own
            // attack passes.
            if (unit == null || !unit.UniqId.Equals(Data.UnitUniqId))
            {
                return;
            }

            // The defender is read from the unit in Target state; with no such unit there is
            // nothing to hold and the action is skipped.
            unit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            if (unit == null)
            {
                return;
            }

            var parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = unit.UniqId
            };
            // Damage and the hold itself are resolved by the Tasudori action.
            GameController.ExecuteAction(ActionType.Tasudori, parameters, null);
        }
    }
}
