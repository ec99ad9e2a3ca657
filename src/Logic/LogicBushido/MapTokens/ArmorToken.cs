/*
 * Token effect: applying it adds the "tokenarmor" card to the given unit in the current room.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.MapTokens
{
	public class ArmorToken : IMapToken
	{
		public void ApplyToken(Unit unit)
		{
			GameState.Instance.CurrentRoom.AddTokenCardToUnit(unit.UniqId, "tokenarmor");
		}
	}
}
