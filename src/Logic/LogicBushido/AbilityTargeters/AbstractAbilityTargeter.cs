/*
 * Base for the ability targeters. It keeps the ability type given at construction in _abilityType
 * for subclasses, and leaves GetAvailableHexs to each subclass. That method returns the hexes the
 * unit on a given hex may target.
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
	public abstract class AbstractAbilityTargeter: IAvailableHexGetter
	{
		protected AbilityType _abilityType;
		public AbstractAbilityTargeter (AbilityType abilitytype)
		{
			_abilityType = abilitytype;
		}

		public abstract List<Hex> GetAvailableHexs(Hex hex);
	}
}
