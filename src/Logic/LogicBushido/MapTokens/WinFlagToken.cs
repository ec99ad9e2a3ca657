/*
 * Applying the flag runs a Surrender action for the opponent of the unit's owner. When that
 * opponent is the local player, the room's IWantSurrender is called first.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.MapTokens
{
	public class WinFlagToken : IMapToken
	{
		public void ApplyToken(Unit unit)
		{
			var id = GameState.Instance.CurrentRoom.GetAnotherUserId(unit.OwnerId);
			if (id.Equals(GameState.Instance.MyId))
			{
				GameState.Instance.CurrentRoom.IWantSurrender();
			}
			GameController.ExecuteAction(ActionType.Surrender, new StringParams{Param = id});
		}
	}
}
