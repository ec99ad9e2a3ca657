/*
 * Never asks to be removed. It gives a live unit +1 Agility, re-checks its effects, refreshes the
 * available-move display, and gives the unit CantAttack.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityDash : AbilityOnceOnTurn
    {
        public AbilityDash()
            : base()
        {
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        protected override void OnceOnTurnDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            // A dead unit gets no Agility, but its effects and the move display are still
            // refreshed.
            if (unit.IsLive)
                unit.ChangeGameStat("Agility", 1);

            unit.CheckAbilityesEffects();
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);

            // CantAttack is added only to a live unit.
            if (unit.IsLive)
                unit.InitAndApplyAbility(AbilityType.CantAttack).ApplyViewForAbility();
        }
    }
}
