/*
 * Collects the hexes this ability can target by casting rays from the caster's hex in six
 * directions. Each ray runs until it reaches a missing cell or a cell that blocks shooting. The
 * result then drops hexes next to the caster, hexes holding a non-enemy unit, and hexes whose unit
 * cannot receive this ability type.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Abilities;


namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class AbilityBlindLightningTargeter: AbstractAbilityTargeter
	{
		public AbilityBlindLightningTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}
		public override List<Hex> GetAvailableHexs (Hex hex)
		{
			List<Hex> listToReturn = new List<Hex>();
			Unit unit = GameState.Instance.DynamycMap.GetUnitOnHex (hex);

			for (int i = 0; i < 6; i++) {
				Hex tempHex = hex;
				// Each ray walks at most 100 steps. A cell that blocks shooting ends the ray and
				// is not added itself.
				for (int j = 0; j < 100; j++) {
					CellData ownerCellData = GameState.Instance.DynamycMap.GetCellByHex (tempHex);
					tempHex = ownerCellData.GetHexByDirection(i);
					CellData nextCellData = GameState.Instance.DynamycMap.GetCellByHex (tempHex);
					if (nextCellData == null || nextCellData.IsNoShoot || GameState.Instance.DynamycMap.IsNoShoot (nextCellData)) {
						break;
					}
					listToReturn.Add (tempHex);
				}
			}
			List<Hex> hexToRemove = new List<Hex> ();
			foreach (Hex tempHex in listToReturn) {
				// Distance 1 is an adjacent hex, so every target is at least two hexes from the
				// caster.
				if (MapData.GetDistanceBetweenHex (hex, tempHex) == 1){
					hexToRemove.Add(tempHex);
					continue;
				}
				if (GameState.Instance.DynamycMap.GetUnitOnHex (tempHex) != null && !unit.IsEnemy(GameState.Instance.DynamycMap.GetUnitOnHex (tempHex))){
					hexToRemove.Add(tempHex);
					continue;
				}
			}
			hexToRemove.ForEach(x=>{
				listToReturn.Remove(x);
			});

			listToReturn.RemoveAll (x=>( GameState.Instance.DynamycMap.GetUnitOnHex(x)!=null&&GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType)));
			return listToReturn;
		}
	}
}
