using System.Collections.Generic;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class FukibaryAbilitiesTargeter: StandartRangeHexTargeter
	{
		public FukibaryAbilitiesTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}

		/**
		 * В качестве цели могут выступать только юниты с бронёй 2 и меньше. В остальном работает так же, как обычная дальнобойная цель.
		 */
		public override List<Hex> GetAvailableHexs (Hex hex)
		{
			List<Hex> hexs = base.GetAvailableHexs (hex);
			// This assumes every hex from the base list holds a unit; an empty one would fail on
			// the stat lookup.
			hexs.RemoveAll (x => GameState.Instance.DynamycMap.GetUnitOnHex (x).InGameStats ["Armor"] > 2);
			return hexs;
		}
	}
}
