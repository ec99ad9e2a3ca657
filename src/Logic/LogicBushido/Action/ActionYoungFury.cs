/*
 * A kick whose successful hit knocks the target back. After the base animation, a target that took
 * positive damage and survived is moved to the mirror cell on the far side from the attacker, if
 * that cell is fully passable. Attack dice come from GetUnitDice(1).
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Units;

    public class ActionYoungFury : ActionKickUnit
	{
		
		public ActionYoungFury(ActionType type, object data) : base(type, data)
		{
		}
		
		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			base.AnimateKick(attackUnit, defUnit, damage);
			if (damage > 0 && defUnit.IsLive)
			{
				var defUnitCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);
				var attackUnitCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
				var mirrorCell = defUnitCell.GetMirrorCell(attackUnitCell);
				if (GameState.Instance.DynamycMap.IsFullPassability(mirrorCell))
				{
					MakeMoveByAbility(defUnit, mirrorCell.Hex);
				}
			}
		}
		
		protected override Dice GetAttackUnitDice(Unit unit)
		{
			return unit.GetUnitDice(1);
		}
	}
}
