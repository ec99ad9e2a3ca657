/*
 * Instant ability for a living unit that plays a hail, adds 2 Agility and attaches ConfusionDebuf.
 * It then recalculates all unit abilities on the map and queues an available-move refresh.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityLightFeet : AbilityInstant
    {
        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            if (unit.IsLive)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
                unit.ChangeGameStat("Agility", 2);
                unit.InitAndApplyAbility(AbilityType.ConfusionDebuf).ApplyViewForAbility();
                GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
            }
        }
    }
}
