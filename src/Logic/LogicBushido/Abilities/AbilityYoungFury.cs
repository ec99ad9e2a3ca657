using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Юный задор (Young fury)
    ///     НЕ ДЕЙСТВУЕТ НА ВРАГОВ, имеющих способность "Молниеносный выпад".
    /// </summary>
    public class AbilityYoungFury : AbilityInstant
    {
        /// <summary>
        /// Forwards attacker and defender; the YoungFury action decides which enemies are
        /// unaffected.
        /// </summary>
        protected override void InstantDo()
        {
            var parameters = new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            GameController.ExecuteAction(ActionType.YoungFury, parameters, null);
        }
    }
}
