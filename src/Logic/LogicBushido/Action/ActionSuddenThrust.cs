using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A thrust the target does not see coming: the attacker rolls its usual dice and the defender
    /// rolls none, so it can neither parry nor answer.
    /// </summary>
    public class ActionSuddenThrust : ActionKickUnit
    {
        public ActionSuddenThrust(ActionType type, object data) : base(type, data) {}

        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            return new Dice(0, unit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
