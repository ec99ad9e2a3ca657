/*
 * A three-die kick ability against a zero-dice defender. When the cell behind the defender is
 * fully passable, the attacker moves there before the strike, and the animation shows that move.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using System;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionKaminariStrike : ActionKickUnit
    {
        public ActionKaminariStrike(ActionType type, Object data) : base(type, data) { }
        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // The defender cell's mirror of the attacker cell is the cell on the far side of the
            // defender.
            var hexOfParent = map.GetUnitCell(_defUnit.UniqId).GetMirrorCell(map.GetUnitCell(_attackUnit.UniqId));
            if (hexOfParent != null && map.IsFullPassability(hexOfParent))
            {
                // The move is applied without display. Passing the hex below lets the kick
                // animation show it.
                MakeMoveNoShow(_attackUnit, hexOfParent.Hex);
                base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx, hexOfParent.Hex);
            }
            else
            {
                // A missing or blocked cell leaves the attacker in place.
                base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
            }
        }

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            // Fixed at three dice whatever the unit's stats are.
            return new Dice(3, unit);
        }

        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            return new Dice(0, unit);
        }
    }
}
