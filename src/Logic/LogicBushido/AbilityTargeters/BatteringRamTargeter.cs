/*
 * Walks up to four steps from the caster in each of six directions, collecting fully passable
 * hexes. A ray stops before a missing or impassable cell or a hex with a non-enemy unit. It also
 * stops after it enters a hex that holds a unit, so an enemy can end a path. Hexes adjacent to the
 * caster and hexes holding units immune to this ability are then removed.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class BatteringRamTargeter: AbstractAbilityTargeter
	{
		public BatteringRamTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}
		public override List<Hex> GetAvailableHexs(Hex hex)
		{	
			List<Hex> listToReturn = new List<Hex>(); // список гексов
			Unit unit = GameState.Instance.DynamycMap.GetUnitOnHex (hex);

			for (int i = 0; i < 6; i++) {
				Hex tempHex = hex;
				for (int j = 0; j < 4; j++) {
					CellData ownerCellData = GameState.Instance.DynamycMap.GetCellByHex (tempHex);
					// The start hex is exempt from this check because the caster stands on it. Any
					// later occupied hex was already added and ends the ray.
					if (ownerCellData.Hex != hex && GameState.Instance.DynamycMap.IsUnitOnCell(ownerCellData)) {
						break;
					}
					tempHex = ownerCellData.GetHexByDirection(i);
					// Only a friendly unit blocks here. An enemy passes this check, and the ray
					// stops on the step after it.
					if (GameState.Instance.DynamycMap.IsUnitOnHex (tempHex) && !GameState.Instance.DynamycMap.GetUnitOnHex(tempHex).IsEnemy (unit))
						break;
					CellData nextCellData = GameState.Instance.DynamycMap.GetCellByHex (tempHex);
					if (nextCellData == null || !nextCellData.IsFullPassability) {
						break;
					}
					listToReturn.Add (tempHex);
				}
			}
			List<Hex> hexToRemove = new List<Hex> ();
			foreach (Hex tempHex in listToReturn) {
				// For example, a ray that runs all four steps yields hexes at distances 1 to 4.
				// Only the hexes at distances 2, 3 and 4 survive this filter.
				if (MapData.GetDistanceBetweenHex (hex, tempHex) == 1)
					hexToRemove.Add (tempHex);
			}
			hexToRemove.ForEach(x=>{
				listToReturn.Remove(x);
			});
			listToReturn.RemoveAll (x=>( GameState.Instance.DynamycMap.GetUnitOnHex(x)!=null&&GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType)));
			return listToReturn;
		}
	}
}
