using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// Two blades, two strikes: after the first exchange, if both units still stand, the attacker
    /// strikes again and both roll anew.
    /// </summary>
    public class ActionSecondSword : ActionKickUnit
    {
        public ActionSecondSword(ActionType type, object data) : base(type, data) {}

        protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            base.KickUnit(attackUnit, defUnit);
            if (attackUnit.IsLive && defUnit.IsLive)
            {
                base.KickUnit(attackUnit, defUnit);
            }
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
