/*
 * A kick that rolls GetUnitDice(1) and uses the normal kick animation. When damage is positive and
 * the defender survives, the defender is pushed to the mirror cell opposite the attacker if that
 * cell is fully passable.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionBonebreakerAbility : ActionKickUnit
    {
        public ActionBonebreakerAbility(ActionType type, object data) : base(type, data)
        {
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKick(attackUnit, defUnit, damage);

            if(damage > 0 && defUnit.IsLive)
            {
                CellData attackUnitCell = map.GetUnitCell(_attackUnit.UniqId);
                CellData moveto = null;

                for(int i = 0; i < 2; i++)
                {
                    CellData cell = map.GetUnitCell(_defUnit.UniqId).GetMirrorCell(attackUnitCell);
                    if(cell == null)
                        break;

                    if(map.IsFullPassability(cell))
                        moveto = cell;
                }

                // Without a passable mirror cell, the defender stays where it is.
                if(moveto != null)
                    MakeMoveByAbility(_defUnit, moveto.Hex);
            }
        }

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return unit.GetUnitDice(1);
        }
    }
}
