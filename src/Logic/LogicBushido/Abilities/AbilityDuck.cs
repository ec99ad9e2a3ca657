/*
 * Instantly applies a DuckBuff to the unit named by Data.TargetUnitUniqId, not to the caster, and
 * shows that buff's view.
 */
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;
namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityDuck : AbilityInstant
	{
	public AbilityDuck()
	{
	}

	protected override void InstantDo()
	{
		Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
		unit.InitAndApplyAbility(AbilityType.DuckBuff).ApplyViewForAbility();
	}
	}
}
