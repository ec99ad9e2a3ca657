/*
 * Once per turn, gives its unit a BiggerTargetBuff built by the factory; this ability itself is
 * never deleted.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityRightChoice : AbilityOnceOnTurn
	{
		public AbilityRightChoice()
		{
		}

		public override bool IsNeedToDelete()
		{
			return false;
		}

		protected override void OnceOnTurnDo()
		{

			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			AbilityData data = new AbilityData();
			data.UnitUniqId = unit.UniqId;
			data.UserId = Data.UserId;
			Ability ability = AbilityFactory.GetAbility(AbilityType.BiggerTargetBuff, data);
			// Apply, attach to the unit, then show the view, before the unit's ability effects are
			// rechecked.
			ability.Apply();
			unit.ApplyAbility(ability);
			ability.ApplyViewForAbility();
			unit.CheckAbilityesEffects();
		}

	}
}
