/*
 * For one round, adds the "cantrangeattack" effect to its own unit and refreshes the view, doing
 * nothing when the unit is not found on the map.
 */
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;
namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityDuckBuff : AbilityOneRound
	{
	public AbilityDuckBuff()
	{
	}

	protected override void OneRoundDo()
	{
		Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
		if (unit == null) {
			return;
		}
		unit.AddEffect(Id, "cantrangeattack");
		ApplyViewForAbility();
	}
	}
}
