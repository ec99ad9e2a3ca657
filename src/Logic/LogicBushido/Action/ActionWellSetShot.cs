/*
 * A shot that keeps ActionShootUnit's behaviour but always builds the shooter's attack dice as
 * Dice(5).
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Units;

    public class ActionWellSetShot : ActionShootUnit
	{
		public ActionWellSetShot(ActionType type, object data) : base(type, data)
		{
		}
		
		protected override Dice GetAttackUnitDice(Unit unit)
		{
			return new Dice(5, unit);
		}
	}
}
