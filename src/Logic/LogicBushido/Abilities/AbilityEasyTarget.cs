/*
 * Once per turn, while a unit is attacking, gives a living unit a BiggerTargetBuff: its own unit
 * if that unit is the attacker, otherwise the unit in the Target state.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityEasyTarget : AbilityOnceOnTurn
	{
	public AbilityEasyTarget()
	{
	}

	public override Boolean IsNeedToDelete()
	{
		return false;
	}

	protected override void OnceOnTurnDo()
	{
		var unit = GameState.Instance.DynamycMap.GetAttackUnit();
		if (unit == null) return;
		if (!unit.UniqId.Equals(Data.UnitUniqId))
		{
			unit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
		}
		if (unit == null) return; 
		if (unit.IsLive)
		{
			// The buff keeps the caster's UserId and is applied, attached to the unit, run, and
			// shown, in that order.
			AbilityData spawnData = new AbilityData();
			spawnData.UnitUniqId = unit.UniqId;
			spawnData.UserId = Data.UserId;
			Ability ability = AbilityFactory.GetAbility(AbilityType.BiggerTargetBuff, spawnData);
			ability.Apply();
			unit.ApplyAbility(ability);
			ability.Do();
			ability.ApplyViewForAbility();
		}
	}
	}
}
