/*
 * Passive ability that never removes itself; each run adds the "surrounded" effect under its Id to
 * its unit and skips a missing unit.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySurrounded : Ability
	{
		public AbilitySurrounded()
		{
			
		}

		public override bool IsNeedToDelete()
		{
			return false;
		}

		public override void Do()
		{
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			if (unit == null)
			{
				return;
			}
			unit.AddEffect(Id, "surrounded");
			ApplyViewForAbility();
		}
		
	}
}
