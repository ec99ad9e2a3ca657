/*
 * A kick ability that, after the strike, moves the attacker two cells further along the line from
 * the attacker to the defender. The attacker must still be alive and the landing cell must be
 * fully passable. Nothing at all happens when the attacker is already dead or either unit has no
 * cell.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using System;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionDancingBlade : ActionKickUnit
    {
		public ActionDancingBlade (ActionType type, Object data) : base (type, data){}

		protected override void AnimateKick (Unit attackUnit, Unit defUnit, int damage)
        {
			// A dead attacker gets no animation and no damage exchange.
			if (!attackUnit.IsLive)
            {
				return;
			}

			var attackUnitCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
			var defUnitCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);
			if (attackUnitCell == null || defUnitCell == null)
            {
				return;
			}

			base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Aby);
			// Runs after the strike, because the strike may have changed the attacker's state.
			attackUnit.CheckAbilityesEffects(); // Check other abilites

            // This is the cell just past the defender, seen from the attacker.
            CellData neighborCell = defUnitCell.GetMirrorCell(attackUnitCell);
            if (neighborCell == null)
            {
                return;
            }
		    // Mirroring the attacker cell again about that neighbour gives the landing cell one
		    // step further along the same line.
		    CellData cellToMove = neighborCell.GetMirrorCell(attackUnitCell);
			if (cellToMove != null)
            {
				// IsLive is checked again here because a parried strike may have killed the
				// attacker in AnimateKickAbility.
				if (GameState.Instance.DynamycMap.IsFullPassability(cellToMove) && attackUnit.IsLive)
                {
				    MakeMoveByAbility(attackUnit, cellToMove.Hex);
				}
			}
		}
	}
}
