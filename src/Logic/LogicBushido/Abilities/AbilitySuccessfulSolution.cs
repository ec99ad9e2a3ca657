/*
 * Creates a SuccessfulSolutionBuff for the acting unit and registers it with the room rather than
 * the unit; nothing happens if the unit cannot be found.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySuccessfulSolution : AbilityInstant
	{
		public AbilitySuccessfulSolution()
		{
		}

		protected override void InstantDo()
		{
			
			Unit damageDealer = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			if (damageDealer == null)
				return;

			AbilityData data = new AbilityData();
			data.UnitUniqId = damageDealer.UniqId;
			// The unit's owner, which the buff later uses to find that player's deck.
			data.UserId = damageDealer.OwnerId;
			Ability ability = AbilityFactory.GetAbility(AbilityType.SuccessfulSolutionBuff, data);
			ability.Apply();
			GameState.Instance.CurrentRoom.ApplyAbility(ability);
		}
	}
}
