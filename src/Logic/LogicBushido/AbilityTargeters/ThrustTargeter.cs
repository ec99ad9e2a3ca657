/*
 * Offers enemy hexes at exactly two hexes from the unit, for a reach attack. There is no line or
 * obstacle check; only units barred from the ability are removed.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class ThrustTargeter : AbstractAbilityTargeter
    {
        public ThrustTargeter(AbilityType abilitytype)
            : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> hexes = new List<Hex>();

            List<Hex> enemyes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));
            foreach (Hex h in enemyes)
            {
                // Strictly above 1 and below 3: only distance 2 qualifies, so adjacent enemies are
                // left out.
                if (MapData.GetDistanceBetweenHex(h, hex) > 1 && MapData.GetDistanceBetweenHex(h, hex) < 3)
                {
                    hexes.Add(h);
                }
            }

            hexes.RemoveAll(
                x =>
                    GameState.Instance.DynamycMap.GetUnitOnHex(x) != null &&
                    GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));

            return hexes;
        }
    }
}
