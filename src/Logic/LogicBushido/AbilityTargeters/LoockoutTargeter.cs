/*
 * Offers the enemy hexes within three hexes of the unit. Each one must also be reachable by the
 * room's pathfinder, which is given the unit's Agility plus three. Enemies whose unit is excluded
 * from the ability are removed.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class LoockoutTargeter : AbstractAbilityTargeter
    {
        /// <summary>
        /// This is the distance limit, and it is also added to Agility to form the FindPath
        /// argument.
        /// </summary>
        private int _distance = 3;

        public LoockoutTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> hexes = new List<Hex>();

            List<Hex> enemyes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));

            var selectedUnit = GameState.Instance.DynamycMap.GetUnitOnHex(hex);

            foreach (Hex h in enemyes)
            {
                // Both tests must pass: with Agility 2, an enemy two hexes away counts only if
                // FindPath, called with 5, returns a non-empty Track.
                if (MapData.GetDistanceBetweenHex(h, hex) <= this._distance && 
                    GameState.Instance.CurrentRoom.FindPath(hex, h, selectedUnit.GetGameStat("Agility") + this._distance).Track.Count != 0)
                {
                    hexes.Add(h);
                }
            }

            // Hexes that hold a unit barred from this ability type are dropped.
            hexes.RemoveAll(x => GameState.Instance.DynamycMap.GetUnitOnHex(x) != null && GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(this._abilityType));

            return hexes;
        }
    }
}
