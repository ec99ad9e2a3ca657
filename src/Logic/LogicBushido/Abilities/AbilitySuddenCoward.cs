/*
 * Replaces the acting unit with two new units for the same owner, each on an available hex for the
 * owner's side, then kills the original and runs UnitDie for it.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySuddenCoward : AbilityInstant
	{
		private int _countUnit = 2;

		public AbilitySuddenCoward()
		{
		}

		protected override void InstantDo()
		{
			var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			for (var i = 0; i < _countUnit; i++)
			{
				// Ids are the source id plus the loop index, e.g. "u7" gives "u70" and "u71".
				UnitDynamicData data = new UnitDynamicData
				{
					UniqId = unit.UniqId + i,
					UnitCode = "srvlt2",
					Experience = 0
				};
				var hex = GameState.Instance.DynamycMap.GetAvailableHexBySide(GameState.Instance.CurrentRoom.GetPlayerDatas[unit.OwnerId].Side);

				GameState.Instance.CurrentRoom.InvokeUnit(data, unit.OwnerId, hex);
			}
			unit.Die();

			GameController.ExecuteAction(ActionType.UnitDie, new StringParams { Param = unit.UniqId });
		}
	}
}
