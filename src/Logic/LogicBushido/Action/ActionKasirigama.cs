/*
 * A kick ability that can pull a surviving defender next to the attacker. The attacker rolls its
 * own dice with a -2 argument and the defender rolls none. After the strike, if the defender
 * lives, the code scans the attacker's neighbouring directions around the facing toward the
 * defender. It moves the defender, through a MoveByAbility action, onto the first hex that is
 * within 3 of it and fully passable.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using System;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionKasirigama : ActionKickUnit
    {
		public ActionKasirigama(ActionType type, Object data) : base(type, data){}

		/// <summary>
		/// Unlike the fixed-dice kicks, this uses the unit's own dice with an argument of -2.
		/// </summary>
		protected override Dice GetAttackUnitDice (Unit unit)
        {
			return unit.GetUnitDice(-2);
		}

		protected override Dice GetDefenderUnitDice(Unit unit)
        {
			return new Dice(0, unit);
		}

		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
			AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
		}

		/// <summary>
		/// This override also covers any other AnimateKickAbility call made by this class.
		/// </summary>
		protected override void AnimateKickAbility(Unit attackUnit, Unit defUnit, int damage, AttackType type, Hex hexToMove = null)
        {
			base.AnimateKickAbility(attackUnit, defUnit, damage, type, hexToMove);
			// A killed defender is not pulled.
			if (!defUnit.IsLive)
            {
				return;
			}

			int orientation = Utils.GetNewDirection(GameState.Instance.DynamycMap.GetUnitHex(attackUnit),
				GameState.Instance.DynamycMap.GetUnitHex(defUnit));

			List<int> emptyHexes = Utils.GetNeighboringDirections(orientation);

			foreach (var direction in emptyHexes)
			{
				// Candidates are hexes beside the attacker, not beside the defender.
				var checkNeigbourDefHex = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId).GetHexByDirection(direction);
				var targetDist = MapData.GetDistanceBetweenHex(checkNeigbourDefHex, GameState.Instance.DynamycMap.GetUnitHex(defUnit));

				// The distance must be below 4. A candidate 4 or more hexes from the defender is
				// skipped.
				if (targetDist < 4 && GameState.Instance.DynamycMap.IsFullPassability(checkNeigbourDefHex))
                {
					
					var abilityData = new MoveByAbilityParams { Hex = checkNeigbourDefHex, UnitUniqId = defUnit.UniqId };
					// The move runs as a separate MoveByAbility action, not through
					// MakeMoveByAbility.
					GameController.ExecuteAction(ActionType.MoveByAbility, abilityData);
					// Only the first suitable hex is used, in the order GetNeighboringDirections
					// returns.
					break;
				}
			}
		}
	}
}
