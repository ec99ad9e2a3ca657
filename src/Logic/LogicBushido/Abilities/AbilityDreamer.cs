/*
 * Instantly adds 2 morale to the ability's own unit through AddMoral, then starts a new round
 * through the game controller with parameter 1.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityDreamer : AbilityInstant
	{
	public AbilityDreamer()
	{
	}

	protected override void InstantDo()
	{
		var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

	    AddMoral(unit, 2);

		IntParams intParams = new IntParams();
		intParams.Param = 1;
		GameController.ExecuteAction(ActionType.StartNewRound, intParams);
	}
	}
}
