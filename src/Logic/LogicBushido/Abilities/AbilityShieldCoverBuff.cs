/*
 * Once per round, finds the unit in the Shoot state and, if it is some other unit, gives it a
 * ShieldCoverDeBuff and runs that debuff right away.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityShieldCoverBuff : AbilityOnceOnRound
	{
		public AbilityShieldCoverBuff()
		{
		}

		public override bool IsNeedToDelete()
		{
			// Deleted only once the recorded step and round are both set (not -1) and both lie
			// behind the room's current turn and round.
			return _currentStep != -1 && _currentRound != -1 && _currentStep < GameState.Instance.CurrentRoom.TurnNo && _currentRound < GameState.Instance.CurrentRoom.RoundNow;
		}

		protected override void OnceOnRoundDo()
		{
			Unit opponentUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
			if (opponentUnit == null || opponentUnit.UniqId.Equals(Data.UnitUniqId)) {
				return;
			}
			AbilityData data = new AbilityData();
			data.UnitUniqId = opponentUnit.UniqId;
			data.UserId = opponentUnit.OwnerId;
			Ability ability = AbilityFactory.GetAbility(AbilityType.ShieldCoverDeBuff, data);
			ability.Apply();
			opponentUnit.ApplyAbility(ability);
			ability.Do();
		}
	}
}
