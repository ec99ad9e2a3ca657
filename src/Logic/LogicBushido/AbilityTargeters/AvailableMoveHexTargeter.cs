/*
 * Offers the hexes the current room reports as available moves, keeping only those whose cell the
 * map reports as fully passable.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class AvailableMoveHexTargeter: AbstractAbilityTargeter
	{
		public AvailableMoveHexTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}

		/**
		 * Method return all hexes that could be a move after use ability
		 */
		public override List<Hex> GetAvailableHexs (Hex hex)
		{
			// The room's result is copied into a new list, so the RemoveAll below filters the copy
			// and leaves the room's own collection untouched.
			List<Hex> hexes = new List<Hex>(GameState.Instance.CurrentRoom.GetAvailableMoveHexesWithoutFill(true));
			hexes.RemoveAll (x=>!GameState.Instance.DynamycMap.IsFullPassability (GameState.Instance.DynamycMap.GetCellByHex (x)));
			return hexes;
		}
	}
}
