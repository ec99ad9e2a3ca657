/*
 * The defender is pushed one cell straight away from the attacker, and only a blocked push hurts.
 * KickUnit checks the mirror cell behind the defender. If that cell is passable, the defender
 * moves there and the attacker rolls 0 dice; otherwise the attacker rolls 2. The defender always
 * rolls zero dice, and the result is animated as an Abx ability kick.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionBumpUnit : ActionKickUnit
    {
        private int _bumpCell = 1;

        private int _bumpDamage = 2;

        public ActionBumpUnit(ActionType type, object data) : base(type, data)
        {
        }

        protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            // Reset on each use because the field keeps the value from the previous call.
            _bumpDamage = 2;
            CellData unitCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);
            CellData unitCell2 = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
            bool flag = false;
            for(int i = 0; i < _bumpCell; i++)
            {
                CellData mirrorCell = unitCell.GetMirrorCell(unitCell2);
                if(GameState.Instance.DynamycMap.IsFullPassability(mirrorCell))
                {
                    unitCell2 = unitCell;
                    unitCell = mirrorCell;
                }
                else if(i == _bumpCell - 1)
                {
                    flag = true;
                    break;
                }
            }
            // Example with _bumpCell of 1: a passable mirror cell leaves flag false and the attack
            // rolls 0 dice, while a blocked one sets flag and keeps 2 dice.
            if(!flag)
            {
                _bumpDamage = 0;
            }
            base.KickUnit(attackUnit, defUnit);
            if(defUnit.IsLive)
            {
                // If the push was blocked, unitCell is still the defender's own cell, so this move
                // leaves the defender in place.
                MakeMoveByAbility(defUnit, unitCell.Hex);
            }
        }

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return new Dice(_bumpDamage, unit);
        }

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
