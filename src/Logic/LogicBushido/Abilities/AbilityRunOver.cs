/*
 * Passive ability that never removes itself; each run plays a Hail animation on its unit, adds the
 * effect "sdb" under this ability's Id and refreshes its view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityRunOver : Ability
	{
		public AbilityRunOver()
		{
		}

		public override bool IsNeedToDelete()
		{
			return false;
		}

		public override void Do()
		{
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
			unit.AddEffect(Id, "sdb");
			ApplyViewForAbility();
		}

	}
}
