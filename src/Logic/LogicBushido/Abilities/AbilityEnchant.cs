/*
 * Instantly plays the caster's AbAnimation with attack type Abx, then applies ConfusionDebuf to
 * the target unit and shows its view; a target missing from the map gets neither the animation nor
 * the debuff.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;
using Assets.Logic.LogicBushido.Data.Units;
namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityEnchant : AbilityInstant
	{
	public AbilityEnchant()
	{
	}

	protected override void InstantDo()
	{
		var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
		if (unit != null)
		{
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.AbAnimation, Data.UnitUniqId, AttackType.Abx);

			unit.InitAndApplyAbility(AbilityType.ConfusionDebuf).ApplyViewForAbility();                
		}
	}
	}
}
