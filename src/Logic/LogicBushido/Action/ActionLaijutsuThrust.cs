/*
 * Defines a kick variant that changes only the dice and the animation. The defender's roll is
 * built with 0 and the attacker's with 2 as the first Dice argument. The outcome is shown through
 * the base ability-kick animation with AttackType.Abx.
 */
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionLaijutsuThrust : ActionKickUnit
    {
        public ActionLaijutsuThrust(ActionType type, object data) : base(type, data) { }

        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            return new Dice(0, unit);
        }

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return new Dice(2, unit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
