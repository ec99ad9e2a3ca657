/*
 * Offers as targets the hexes that GetOutputLayerHexesInRadius returns within radius 3 of the
 * given hex, keeping only those that IsFullPassability accepts.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class AbilityBlastTargeter : AbstractAbilityTargeter
    {
        public AbilityBlastTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            var radius = 3;
            var hexes = new List<Hex>();

            // The map supplies the hexes within the radius, and this loop only filters them by
            // passability, keeping them in the order the map returned.
            foreach (var hexTemp in GameState.Instance.DynamycMap.GetOutputLayerHexesInRadius(hex, radius))
            {
                if (GameState.Instance.DynamycMap.IsFullPassability(hexTemp))
                {
                    hexes.Add(hexTemp);
                }
            }
            return hexes;
        }
    }
}
