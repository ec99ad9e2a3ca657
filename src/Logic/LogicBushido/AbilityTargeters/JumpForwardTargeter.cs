/*
 * Finds the hexes a unit can jump to, two hexes away in a straight line. It walks up to two steps
 * in each of the six hex directions from the unit's hex. A direction ends early at an ally, at an
 * occupied middle hex, or at a missing or not fully passable cell. Adjacent hexes are then
 * dropped, so only the two-step landings stay. Hexes whose unit is excluded from the ability are
 * removed last.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    class JumpForwardTargeter : AbstractAbilityTargeter
    {
        public JumpForwardTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> listToReturn = new List<Hex>();

            var selectedUnit = GameState.Instance.DynamycMap.GetUnitOnHex(hex);

            // i is passed to GetHexByDirection as the direction index.
            for (int i = 0; i < 6; ++i)
            {
                var hexDirs = hex;
                for (int j = 0; j < 2; ++j)
                {
                    CellData cell1 = GameState.Instance.DynamycMap.GetCellByHex(hexDirs);
                    // From the second step on, an occupied middle cell ends the direction, so the
                    // jump never passes over a unit. The start hex is skipped because the jumper
                    // stands there.
                    if (cell1.Hex != hex && GameState.Instance.DynamycMap.IsUnitOnCell(cell1))
                    {
                        break;
                    }
                    hexDirs = cell1.GetHexByDirection(i);
                    // A non-enemy unit on the next hex ends this direction, but an enemy there is
                    // still accepted and added.
                    if (GameState.Instance.DynamycMap.IsUnitOnHex(hexDirs) && !GameState.Instance.DynamycMap.GetUnitOnHex(hexDirs).IsEnemy(selectedUnit))
                    {
                        break;
                    }

                    CellData cell = GameState.Instance.DynamycMap.GetCellByHex(hexDirs);

                    // A null cell means the step left the map.
                    if (cell == null) break;

                    if (!cell.IsFullPassability)
                    {
                        break;
                    }

                    listToReturn.Add(hexDirs);
                }
            }


            // First-step hexes were collected only as stepping stones. Removing every hex at
            // distance 1 leaves the landings: with the east neighbour empty and passable and an
            // enemy one hex beyond it, only the enemy's hex is kept.
            List<Hex> hexesToDelete = new List<Hex>();

            foreach (Hex h in listToReturn)
            {
                if (MapData.GetDistanceBetweenHex(hex, h) == 1)
                {
                    hexesToDelete.Add(h);
                }
            }

            hexesToDelete.ForEach(x => listToReturn.Remove(x));

            listToReturn.RemoveAll(
                x =>
                    GameState.Instance.DynamycMap.GetUnitOnHex(x) != null &&
                    GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));

            return listToReturn;
        }
    }
}
