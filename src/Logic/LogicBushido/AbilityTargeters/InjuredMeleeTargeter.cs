/*
 * Returns the melee-reachable enemy hexes reported by the current room whose unit's current
 * Toughness is below the Toughness listed for its unit code in the game config. In other words, it
 * keeps enemies that have lost toughness. It implements IAvailableHexGetter directly and holds no
 * ability type.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class InjuredMeleeTargeter: IAvailableHexGetter
	{
		public InjuredMeleeTargeter ()
		{
		}
		public List<Hex> GetAvailableHexs (Hex hex){
			List<Hex> hexes = new List<Hex> ();

			List<Hex> enemyHexes = GameState.Instance.CurrentRoom.GetEnemyHexListMeleeForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex).UniqId);
			foreach (var enemyHex in enemyHexes){
				var un = GameState.Instance.DynamycMap.GetUnitOnHex(enemyHex);
				if(un.GetGameStat("Toughness")<Game.I.Config.Units[un.UnitCode].Stats["Toughness"]){
					hexes.Add(enemyHex);
				}
			}
			return hexes;
		}
	}
}
