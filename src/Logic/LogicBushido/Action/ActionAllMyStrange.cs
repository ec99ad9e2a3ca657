/*
 * A kick that rolls the attacker's dice through GetUnitDice(2) and animates the result as an Abx
 * ability kick.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionAllMyStrange : ActionKickUnit
    {
        public ActionAllMyStrange(ActionType type, object data) : base(type, data)
        {
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return unit.GetUnitDice(2);
        }
    }
}
