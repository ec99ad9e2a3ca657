/*
 * One-shot ability that gives its unit +3 Agility and re-checks its ability effects. It plays a
 * hail animation, refreshes the available-move display, and then gives the unit CantAttack.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityDancingWithWind : AbilityInstant
    {
        public AbilityDancingWithWind()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.ChangeGameStat("Agility", 3);
            // Effects are re-checked after the stat change and before the move display refreshes.
            unit.CheckAbilityesEffects();

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
            // CantAttack is added last, so the extra Agility always comes with being unable to
            // attack.
            unit.InitAndApplyAbility(AbilityType.CantAttack).ApplyViewForAbility();
        }
    }
}
