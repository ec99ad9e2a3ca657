/*
 * A shot that poisons. The normal shot animation and damage come first. Then a defender that took
 * positive damage and survived gets the PoisonDebuf ability, and its view is applied at once.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionPoison : ActionShootUnit
	{
		public ActionPoison(ActionType type, object data) : base(type, data) { }

		protected override void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
		{
			base.AnimateShoot(attackUnit, defUnit, damage);
			
			if (damage > 0 && defUnit.IsLive)
			{
				defUnit.InitAndApplyAbility(AbilityType.PoisonDebuf).ApplyViewForAbility();
			}
		}
	}
}
