/*
 * Puts a SnakeInGrassDebuf on the target unit and shows it, but only while that target is alive.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySnakeInGrass : AbilityInstant
	{
		public AbilitySnakeInGrass()
		{
		}

		protected override void InstantDo()
		{
			var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
			if (unit.IsLive)
			{
				unit.InitAndApplyAbility(AbilityType.SnakeInGrassDebuf).ApplyViewForAbility();
			}
		}
	}
}
