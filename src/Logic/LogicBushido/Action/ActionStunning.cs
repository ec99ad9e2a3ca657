using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A stunning hit: a usual strike, and a target that takes damage and survives is stunned
    /// for a round (ConfusionDebuf: it can pick no target).
    /// </summary>
    public class ActionStunning : ActionKickUnit
    {
        public ActionStunning(ActionType type, object data) : base(type, data) {}

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);

            if (damage > 0 && defUnit.IsLive)
            {
                defUnit.InitAndApplyAbility(AbilityType.ConfusionDebuf).ApplyViewForAbility();
            }
        }
    }
}
