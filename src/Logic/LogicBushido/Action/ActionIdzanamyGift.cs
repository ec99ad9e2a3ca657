/*
 * A kick ability with a one-die attacker against a zero-dice defender, shown with the Aby attack
 * type.
 */
using Assets.Logic.LogicBushido.Data;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionIdzanamyGift : ActionKickUnit
    {
        public ActionIdzanamyGift(ActionType type, Object data) : base(type, data) {}

        protected override void AnimateKick(Data.Units.Unit attackUnit, Data.Units.Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, Views.AttackType.Aby);
        }

        protected override Dice GetAttackUnitDice(Data.Units.Unit unit)
        {
            // Fixed at one die whatever the unit's stats are.
            return new Dice(1, unit);
        }

        protected override Dice GetDefenderUnitDice(Data.Units.Unit unit)
        {
            // The defender's contribution is a zero-dice roll.
            return new Dice(0, unit);
        }
    }
}
