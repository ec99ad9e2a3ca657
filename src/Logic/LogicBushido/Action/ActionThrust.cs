/*
 * Keeps ActionAgressiveThrust's flow but shows the ability animation with AttackType.Abx, rolls
 * attack dice from GetUnitDice(-1) and gives the defender a Dice built with 0.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Views;

    public class ActionThrust : ActionAgressiveThrust
	{
		public ActionThrust(ActionType type, object data) : base(type, data)
		{
		}
		
		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx, null);
		}
		
		protected override Dice GetAttackUnitDice(Unit unit)
		{
			return unit.GetUnitDice(-1);
		}
		
		protected override Dice GetDefenderUnitDice(Unit unit)
		{
			return new Dice(0, unit);
		}
	}
}
