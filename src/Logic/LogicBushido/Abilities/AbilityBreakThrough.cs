/*
 * One-shot ability that plays a hail animation and gives its unit IgnoreControlZone if the unit is
 * alive. It then recalculates every unit's abilities and refreshes the available-move display.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBreakThrough : AbilityInstant
    {
        public AbilityBreakThrough()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);

            if (unit.IsLive)
                unit.InitAndApplyAbility(AbilityType.IgnoreControlZone).ApplyViewForAbility();

            // Runs after the new ability is attached, so the recalculation and the move update
            // include it.
            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
        }
    }
}
