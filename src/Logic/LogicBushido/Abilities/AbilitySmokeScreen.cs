/*
 * Takes the caster off its cell for a round: parks it at hex (-200, -200), removes its position,
 * queues smoke animations, registers a room-level SmokeScreenBack carrying the target cell, sets
 * Agility to 0 and queues an EndRoundNo animation.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySmokeScreen : AbilityInstant
	{

		public AbilitySmokeScreen()
		{
		}

		protected override void InstantDo()
		{
			// Returns before any change when the target cell is not fully passable, so the unit
			// keeps its position.
			if (!GameState.Instance.DynamycMap.IsFullPassability(Data.TargetCell))
			{
				return;
			}
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			GameState.Instance.DynamycMap.SetUnitPosition(unit, new Hex(-200, -200));
			GameState.Instance.DynamycMap.RemoveUnitPosition(unit.UniqId);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.AbAnimation, Data.UnitUniqId, AttackType.Abx);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SmokeScreenShow, Data.UnitUniqId, new Hex(-200, -200));
			AbilityData data = new AbilityData();
			data.UnitUniqId = Data.UnitUniqId;
			data.TargetCell = Data.TargetCell;
			data.UserId = Data.UserId;
			Ability ability = AbilityFactory.GetAbility(AbilityType.SmokeScreenBack, data);
			ability.Apply();
			GameState.Instance.CurrentRoom.ApplyAbility(ability);
			unit.SetGameStat("Agility", 0);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndRoundNo, unit.UniqId);
		}
	}
}
