/*
 * Contract that maps one map hex to the list of hexes available from it.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public interface IAvailableHexGetter
    {
        List<Hex> GetAvailableHexs(Hex hex);
    }
}
