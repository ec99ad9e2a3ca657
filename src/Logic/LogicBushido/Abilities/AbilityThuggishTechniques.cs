using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Головорезские приемы. (Thuggish techniques)
    ///     Если в конце раунда, юнит не оказался в рукопашную, он наносит двойной урон в атаке в раунде в следующим раунде,
    ///     улучшает скорость на 2 в следующем раунде, и потом теряет этот бонус
    ///     Во время 2 попытки способности, они не учитываются.
    ///     Нажмите "Следующий раунд" снова, чтобы возвратить все к нормальному.
    /// </summary>
    public class AbilityThuggishTechniques : AbilityInstant
    {
        /// <summary>
        /// The debuff goes on the target unit, not on the caster.
        /// </summary>
        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            // The debuff is created and applied in one call, and its visuals are then shown at
            // once.
            unit.InitAndApplyAbility(AbilityType.ThuggishTechniquesDebuff).ApplyViewForAbility();
        }
    }

    /// <summary>
    /// Adds its effect once within the current round, for the unit carrying it.
    /// </summary>
    internal class AbilityThuggishTechniquesDebuff : AbilityOnceOnCurrentRound
    {
        protected override void OnceOnCurrentRoundDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The effect is keyed by this ability's Id, so it is removed together with the debuff.
            unit.AddEffect(Id, "sdp1");
        }
    }
}
