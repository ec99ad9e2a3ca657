/*
 * Tracks its unit's hex while that unit is selected; once another unit is selected the debuff
 * marks itself for deletion, and if the hex is unchanged it deals 1 damage through JustDamage.
 */
using System;
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySnakeInGrassDebuf : Ability
	{

		/// <summary>
		/// JsonProperty makes these private fields part of the ability's serialized state.
		/// </summary>
		[JsonProperty]
		private bool _isNeedToDelete = false;

		[JsonProperty]
		private Hex _currentHex;


		public AbilitySnakeInGrassDebuf()
		{
		}

		public override bool IsNeedToDelete()
		{
			return _isNeedToDelete;
		}

		public override void Do()
		{
			// The hex is stored only once, on the first run while the unit is selected.
			if (GameState.Instance.CurrentRoom.SelectedUnit.Equals(Data.UnitUniqId) && _currentHex == null)
			{
				_currentHex = GameState.Instance.DynamycMap.GetUnitHex(Data.UnitUniqId);
			}

			if (!GameState.Instance.CurrentRoom.SelectedUnit.Equals(Data.UnitUniqId) && _currentHex != null)
			{
				_isNeedToDelete = true;
				if (_currentHex == GameState.Instance.DynamycMap.GetUnitHex(Data.UnitUniqId))
				{
					KickActionParams _params = new KickActionParams{defenderUnitUniqId = Data.UnitUniqId, param1 = 1
					};
					GameController.ExecuteAction(ActionType.JustDamage, _params);
				}

			}
		}
	}
}
