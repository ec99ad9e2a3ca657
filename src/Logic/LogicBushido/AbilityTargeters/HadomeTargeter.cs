/*
 * Accepts enemies within three hexes of the caster that can be approached from the caster's side.
 * For each one, it takes the direction toward the enemy and the neighboring directions Utils gives
 * for it. The enemy qualifies if any caster-adjacent hex in those directions is fully passable and
 * closer than 3 to the enemy. Units immune to this ability are removed last.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class HadomeTargeter: AbstractAbilityTargeter
	{
		public HadomeTargeter (AbilityType abilitytype): base (abilitytype){
		}

		public override List<Hex> GetAvailableHexs (Hex hex)
		{
			List<Hex> hexes = new List<Hex>();
			List<Hex> enemyHexes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));
			foreach (var enemyHex in enemyHexes){

				int distance = MapData.GetDistanceBetweenHex (hex, enemyHex);
				// Enemies at distance 3 are still checked; those at 4 or more are skipped.
				if (distance > 3)
					continue;
				int direction = Utils.GetNewDirection(hex, enemyHex);
				List<int> directions = Utils.GetNeighboringDirections(direction);
				foreach (int dir in directions){
					Hex hexToCheck = GameState.Instance.DynamycMap.GetCellByHex(hex).GetHexByDirection(dir);
					// Example: an enemy three hexes away in a straight line has the caster's
					// neighbor in that direction at distance 2, which passes the below-3 test if
					// that cell is fully passable.
					distance = MapData.GetDistanceBetweenHex (hexToCheck, enemyHex);
					if (distance < 3 && GameState.Instance.DynamycMap.IsFullPassability(hexToCheck)) {
						hexes.Add(enemyHex);
						// The break adds each enemy at most once, even if several directions
						// qualify.
						break;
					}
				}
			}
			hexes.RemoveAll(x=>GameState.Instance.DynamycMap.GetUnitOnHex(x)!=null && GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));
			return hexes;
		}
	}
}
