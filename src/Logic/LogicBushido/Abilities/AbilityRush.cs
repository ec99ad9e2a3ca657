/*
 * Instantly raises the acting unit's Agility by 2 after a Hail animation, then queues
 * UpdateAvailableMove so the shown move range reflects the new value.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityRush : AbilityInstant
	{
		public AbilityRush()
		{
		}

		protected override void InstantDo()
		{
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
			unit.ChangeGameStat("Agility", 2);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
		}

	}
}
