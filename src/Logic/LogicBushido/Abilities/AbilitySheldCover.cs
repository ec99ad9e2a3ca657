/*
 * Grants the target unit, not the caster, a ShieldCoverBuff that the factory builds with the
 * caster's user id; the buff is then applied, attached to that unit and shown.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySheldCover : AbilityInstant
	{
		public AbilitySheldCover()
		{
		}

		protected override void InstantDo()
		{
			// Looked up by target id, so the buff's UnitUniqId is the target.
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
			AbilityData data = new AbilityData();
			data.UnitUniqId = unit.UniqId;
			data.UserId = Data.UserId;
			Ability ability = AbilityFactory.GetAbility(AbilityType.ShieldCoverBuff, data);
			ability.Apply();
			unit.ApplyAbility(ability);
			ability.ApplyViewForAbility();
		}
	}
}
