/*
 * A shot variant whose only change is the attacker's roll, built with 3 as the Dice constructor's
 * first argument; everything else follows ActionShootUnit.
 */
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionMasterShot : ActionShootUnit
    {
        public ActionMasterShot(ActionType type, object data) : base(type, data) { }

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return new Dice(3, unit);
        }
    }
}
