/*
 * Restores up to two Toughness to the acting unit, never past the room's maximum for that unit,
 * shows the amount as flying text, then starts a new round.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityRest : AbilityInstant
	{
		public AbilityRest()
		{
		
		}

		protected override void InstantDo()
		{
			int grow = 2;
			var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			if (unit != null)
			{
				var maxToughness = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Toughness");
				var currentToughness = unit.GetGameStat("Toughness");
				int dif = maxToughness - currentToughness;
				// Clamps to the missing amount: max 5 and current 4 give dif 1, so 1 is restored,
				// and a unit at full health gets 0.
				int realGrow = dif <= grow ? dif : grow;
				unit.ChangeGameStat("Toughness", realGrow);
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, realGrow, GameState.Instance.DynamycMap.GetUnitHex(unit), ImageTypeE.Heal, 0.0f);
				
				GameController.ExecuteAction(ActionType.StartNewRound, new IntParams(){Param = 1});
			}

		}

	}
}
