using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// The shot that AbilityShotDistance fires once it has shoved the enemy two hexes away from
    /// the shooter: a usual shot, shown with the ability animation.
    /// </summary>
    public class ActionShotDistance : ActionShootUnit
    {
        public ActionShotDistance(ActionType type, object data) : base(type, data) {}

        protected override void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateShootAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
