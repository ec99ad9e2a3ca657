/*
 * Offers as targets the map hexes within a distance under 3 of the given hex that
 * IsFullPassability accepts.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class AbilityBeastTrapTargeter : AbstractAbilityTargeter
    {
        public AbilityBeastTrapTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            var hexes = GameState.Instance.DynamycMap.GetAllHexes();
            // Every hex on the map is checked against the distance and passability tests, so the
            // work grows with the map's size.
            return hexes.Where(x =>
                        MapData.GetDistanceBetweenHex(hex, x) < 3 &&
                        GameState.Instance.DynamycMap.IsFullPassability(x))
                    .ToList();
        }
    }
}
