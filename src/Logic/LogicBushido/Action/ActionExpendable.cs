/*
 * A kick in which a killing blow moves the attacker onto the defender's old hex, then adds one
 * point of Agility when states are dropped.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionExpendable : ActionKickUnit
    {
        private bool _kill;
        public ActionExpendable(ActionType type, Object data) : base(type, data) {}

        protected override void AnimateKick(Data.Units.Unit attackUnit, Data.Units.Unit defUnit, int damage)
        {
            // Reset each time, so only the latest kick's outcome affects DropStates.
            _kill = false;
            // Saved before the kick, while the defender still occupies the hex.
            var oldHexDef = GameState.Instance.DynamycMap.GetUnitHex(defUnit);
            base.AnimateKick(attackUnit, defUnit, damage);
            if (defUnit != null && !defUnit.IsLive)
            {
                _kill = true;
                MakeMoveByAbility(attackUnit, oldHexDef);
            }
        }

        protected override void DropStates()
        {
            base.DropStates();
            // The base reset runs first, and the extra Agility point is added after it.
            if (_kill)
            {
                _attackUnit.ChangeGameStat("Agility",1);
            }
        }
    }
}
