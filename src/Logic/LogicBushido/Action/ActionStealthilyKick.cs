using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A stealthy strike at an enemy that is surrounded or outnumbered (its targeter offers no
    /// other): the enemy is busy with the others and rolls no defence dice.
    /// </summary>
    public class ActionStealthilyKick : ActionKickUnit
    {
        public ActionStealthilyKick(ActionType type, object data) : base(type, data) {}

        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            return new Dice(0, unit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Aby);
        }
    }
}
