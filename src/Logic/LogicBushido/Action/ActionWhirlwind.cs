/*
 * Hits a target, pushes it to its mirror cell away from the attacker and moves the attacker into
 * the cell it left. Then, if both units still live and the damage was positive, it queues a
 * follow-up DumbKick with param1 3 and AttackType.Aby. The cells are read before any movement, so
 * the attacker follows into the target's original cell.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;
    using Assets.Logic.LogicBushido.Views;

    public class ActionWhirlwind : ActionKickUnit
	{
		public ActionWhirlwind(ActionType type, object data) : base(type, data)
		{
		}
		
		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			if (!attackUnit.IsLive)
			{
				return;
			}
			// These cells are captured before the push; defUnitCell keeps pointing at the target's
			// starting cell.
			var attackUnitCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
			var defUnitCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);
			var defUnitMirrorCell = defUnitCell.GetMirrorCell(attackUnitCell);
			base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx, null);
			attackUnit.CheckAbilityesEffects();
			if (defUnitMirrorCell != null && GameState.Instance.DynamycMap.IsFullPassability(defUnitMirrorCell) && defUnit.IsLive)
			{
				MakeMoveByAbility(defUnit, defUnitMirrorCell.Hex);
			}
			// This cell becomes passable only after the target has left it, so if the push is
			// blocked the attacker also stays in place.
			if (GameState.Instance.DynamycMap.IsFullPassability(defUnitCell) && attackUnit.IsLive)
			{
				MakeMoveByAbility(attackUnit, defUnitCell.Hex);
			}
			// With zero damage the combo ends after the movement; the follow-up kick runs as a
			// separate action through GameController.
			if (attackUnit.IsLive && defUnit.IsLive && damage > 0)
			{
				KickActionParams par = new KickActionParams
				{
					attackerUnitUniqId = attackUnit.UniqId,
					defenderUnitUniqId = defUnit.UniqId,
					param1 = 3,
					attackType = AttackType.Aby
				};
				GameController.ExecuteAction(ActionType.DumbKick, par, null);
			}
		}
	}
}
