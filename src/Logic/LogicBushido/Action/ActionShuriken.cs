using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A thrown shuriken: resolved as a shot (blockers, no defence roll), and shown with the
    /// ability animation of the attack type that AbilityShuriken sends.
    /// </summary>
    public class ActionShuriken : ActionShootUnit
    {
        public ActionShuriken(ActionType type, object data) : base(type, data) {}

        protected override void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateShootAbility(attackUnit, defUnit, damage, _attackType);
        }
    }
}
