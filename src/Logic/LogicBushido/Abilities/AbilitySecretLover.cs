/*
 * On its single run, invokes a new unit for the same owner at the source unit's hex, unless that
 * unit is missing or holds an AvoidDeath ability.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySecretLover : AbilityOnce
	{
		public AbilitySecretLover()
		{
		}

		protected override void OnceDo()
		{
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			if (unit != null && !unit.HaveAbilityWithType(AbilityType.AvoidDeath))
			{
				// The new id comes from the source id, so "a1" gives "a1_lover".
				UnitDynamicData data = new UnitDynamicData
				{
					UniqId = unit.UniqId + "_lover",
					UnitCode = "onnas4",
					Experience = 0
				};

				GameState.Instance.CurrentRoom.InvokeUnit(data, unit.OwnerId, GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId));
			}
		}
	}
}
