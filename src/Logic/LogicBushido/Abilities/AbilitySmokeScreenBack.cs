/*
 * On the next round, puts the SmokeScreen unit back on the map: at the stored target cell if it is
 * still fully passable, otherwise at a passable hex found by a widening ring search.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilitySmokeScreenBack : AbilityNextRoundOnce
	{

		public AbilitySmokeScreenBack()
		{
		}

		protected override void NextRoundDo()
		{
			Hex hex = null;
			if (!GameState.Instance.DynamycMap.IsFullPassability(Data.TargetCell))
			{
				// Searches radii 1 to 11 and stops after the first ring that holds a passable hex;
				// within that ring the last passable hex found wins.
				for (int i = 1; i < 12 && hex == null; i++)
				{
					foreach (var h in GameState.Instance.DynamycMap.GetOutputLayerHexesInRadius(Data.TargetCell, i))
					{
						if (GameState.Instance.DynamycMap.IsFullPassability(h))
						{
							hex = h;
						}
					}
				}
			} else
			{
				hex = Data.TargetCell;
			}
			// If no ring up to radius 11 has one, the unit gets no position.
			if (hex == null)
			{
				return;
			}
			Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
			GameState.Instance.DynamycMap.AddUnitPosition(unit.UniqId, hex);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SmokeScreenHide, Data.UnitUniqId, hex);

		}
		
		private Hex FindNearHex(Hex targetCell)
		{
			var list = GameState.Instance.DynamycMap.GetNeighboursHexs(targetCell);
			foreach (var item in list)
			{
				if (GameState.Instance.DynamycMap.IsFullPassability(item))
				{
					return item;
				}
			}
			return null;
		}
	}
}
