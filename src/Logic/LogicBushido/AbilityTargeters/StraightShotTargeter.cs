/*
 * Offers enemies exactly two hexes away whose straight line to the unit is free of no-shoot cells.
 * Units excluded from the ability are then filtered out.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class StraightShotTargeter : AbstractAbilityTargeter
    {
        public StraightShotTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> hexes = new List<Hex>();

            List<Hex> enemyes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));
            foreach (Hex h in enemyes)
            {
                // Strictly above 1 and below 3 means the distance must be exactly 2.
                if (MapData.GetDistanceBetweenHex(h, hex) > 1 && MapData.GetDistanceBetweenHex(h, hex) < 3)
                {
                    // The line is traced from the enemy back to the caster, and every cell on it
                    // must be free of the no-shoot flag: if the middle hex between them is
                    // no-shoot, the enemy is skipped.
                    if (MapData.Line(h, hex).All(x => !GameState.Instance.DynamycMap.IsNoShoot(GameState.Instance.DynamycMap.GetCell((x)))))
                    {
                        hexes.Add(h);
                    }
                }
            }
            
            // Hexes whose unit is barred from this ability type are dropped from the picks.
            hexes.RemoveAll(
                x =>
                    GameState.Instance.DynamycMap.GetUnitOnHex(x) != null &&
                    GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));

            return hexes;
        }
    }
}
