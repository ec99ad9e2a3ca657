using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// An aimed shot of a unit that has not moved this turn (its ability's condition): it rolls
    /// one die more than its usual pool.
    /// </summary>
    public class ActionSteadyAim : ActionShootUnit
    {
        public ActionSteadyAim(ActionType type, object data) : base(type, data) {}

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return unit.GetUnitDice(1);
        }

        protected override void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateShootAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
