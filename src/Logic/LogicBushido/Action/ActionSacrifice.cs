using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// The unit gives its life for one blow: the target cannot parry it (it rolls no dice), and the
    /// attacker falls once the blow is dealt.
    /// </summary>
    public class ActionSacrifice : ActionKickUnit
    {
        public ActionSacrifice(ActionType type, object data) : base(type, data) {}

        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            return new Dice(0, unit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Aby);
            // EndAttackAction then sees the attacker dead and sends it to UnitDie.
            KillUnit(attackUnit);
        }
    }
}
