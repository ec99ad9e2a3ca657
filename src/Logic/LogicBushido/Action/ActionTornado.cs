/*
 * Strikes a target and shoves it and its neighbours away from the attacker. It first picks the
 * live enemies other than the target that are adjacent to both fighters. It then records both
 * cells, plays the Aby animation and refreshes the attacker's ability effects. After that, the
 * target and then each picked unit are pushed to their mirror cells relative to the attacker's
 * recorded cell, whenever that cell is fully passable.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using System.Collections.Generic;
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;
    using Assets.Logic.LogicBushido.Views;

    public class ActionTornado : ActionKickUnit
	{
		public ActionTornado(ActionType type, object data) : base(type, data)
		{
		}

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			if (!attackUnit.IsLive)
			{
				return;
			}

			List<Unit> enemyLiveUnitsForUser = GameState.Instance.DynamycMap.GetEnemyLiveUnitsForUser(attackUnit.OwnerId);
            // Neighbours are chosen before any push, so units moved later in this method do not
            // change who is affected.
            enemyLiveUnitsForUser.RemoveAll(delegate (Unit x)
			{
				return x.UniqId.Equals(defUnit.UniqId) || GameState.Instance.DynamycMap.GetDistanceBetweenUnits(attackUnit, x) != 1;
			});


            // The second pass keeps only units that are also adjacent to the target; for example,
            // an enemy touching the attacker but two cells from the target is dropped.
            enemyLiveUnitsForUser.RemoveAll(delegate (Unit x)
            {
                return GameState.Instance.DynamycMap.GetDistanceBetweenUnits(defUnit, x) != 1;
            });
            
			// These cells are read before the target moves, so the attacker's cell stays the
			// reference point for every later push.
			var attackUnitCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
			var defUnitCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);
			var defUnitMirrorCell = defUnitCell.GetMirrorCell(attackUnitCell);
			base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Aby, null);
			attackUnit.CheckAbilityesEffects();
			if (defUnitMirrorCell != null && GameState.Instance.DynamycMap.IsFullPassability(defUnitMirrorCell) && defUnit.IsLive)
			{
				MakeMoveByAbility(defUnit, defUnitMirrorCell.Hex);
			}

			if (enemyLiveUnitsForUser.Count > 0)
			{
				foreach (var unit in enemyLiveUnitsForUser)
				{
                    // Each unit's cell is read inside the loop, after the target and any earlier
                    // units have already moved.
                    var secondUnitCell = GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);
                    var secondUnitOnMirrorCell = secondUnitCell.GetMirrorCell(attackUnitCell);

                    if (secondUnitOnMirrorCell != null && GameState.Instance.DynamycMap.IsFullPassability(secondUnitOnMirrorCell))
                    {
                        MakeMoveByAbility(unit, secondUnitOnMirrorCell.Hex);
                    }
                }
			}
		}

        protected override Dice GetAttackUnitDice(Unit unit)
		{
			return new Dice(2, unit);
		}
	}
}
