/*
 * For one turn, adds the effect "sdp1" to its unit under this ability's Id and refreshes the
 * ability's view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityShieldCoverDeBuff : AbilityOneTurn
	{
		public AbilityShieldCoverDeBuff()
		{
		}

		protected override void OneTurnDo()
		{
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			unit.AddEffect(Id, "sdp1");
			ApplyViewForAbility();
		}
	}
}
