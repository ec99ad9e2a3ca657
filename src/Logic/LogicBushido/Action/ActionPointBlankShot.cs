/*
 * A shot variant whose only change is showing its result with the ability-shot animation and
 * AttackType.Abx instead of the default shot animation.
 */
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionPointBlankShot : ActionShootUnit
    {
        public ActionPointBlankShot(ActionType type, object data) : base(type, data) { }

        protected override void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateShootAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
