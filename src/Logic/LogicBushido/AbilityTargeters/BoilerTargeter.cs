/*
 * Returns every map hex whose distance from the given hex is below 8, so distances 0 to 7,
 * including the starting hex. No unit or passability check is made.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;


using System.Linq;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class BoilerTargeter: AbstractAbilityTargeter
	{
		public BoilerTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}
		public override List<Hex> GetAvailableHexs(Hex hex)
		{
			return GameState.Instance.DynamycMap.GetAllHexes().Where(x=>MapData.GetDistanceBetweenHex(hex, x) < 8).ToList();
		}
	}
}
