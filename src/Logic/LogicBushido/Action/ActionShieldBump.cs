using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A bump with the shield, with the rule of ActionBumpUnit: the target is pushed one hex away
    /// and rolls no dice; only when the hex behind it is taken does the bump hurt it, with two
    /// dice.
    /// </summary>
    public class ActionShieldBump : ActionBumpUnit
    {
        public ActionShieldBump(ActionType type, object data) : base(type, data) {}

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Aby);
        }
    }
}
