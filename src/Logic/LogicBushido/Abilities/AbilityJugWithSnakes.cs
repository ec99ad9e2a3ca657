/*
 * Instantly scatters enemy units found within 2 hexes of the target cell. For each enemy of the
 * caster, it tries to pick a random destination on the outer layer of hexes at radius 2 around
 * that unit, falling back to radius 1. All chosen moves run together as one MultiMove action.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityJugWithSnakes : AbilityInstant
    {
        public AbilityJugWithSnakes()
        {
        }

        protected override void InstantDo()
        {
            int pushRange = 2;
            int range = 2;
            List<Hex> allHexes = GameState.Instance.DynamycMap.GetHexesInRadius(Data.TargetCell, range);
            var movedUnitsUniqIds = new List<string>();
            var actionParams = new List<MoveByAbilityParams>();
            foreach (Hex hex in allHexes)
            {
                var unitOnHex = GameState.Instance.DynamycMap.GetUnitOnHex(hex);
                // An enemy already given a destination is skipped if it turns up again.
                if (unitOnHex != null && !movedUnitsUniqIds.Contains(unitOnHex.UniqId) &&
                        unitOnHex
                                .IsEnemy(
                                        GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId)))
                {
                    var isNeededHexFinded = false;
                    Hex targetHex = null;
                    for (int i = pushRange; i > 0; i--)
                    {
                        var outputLayerCells = GameState.Instance.DynamycMap.GetOutputLayerHexesInRadius(hex, i);
                        // A layer hex counts only if it is fully passable and not already chosen
                        // as another unit's destination in this cast, so two pushed units never
                        // share a landing hex.
                        outputLayerCells.RemoveAll(x => !GameState.Instance.DynamycMap.IsFullPassability(x) || actionParams.Any(k => k.Hex.Equals(x)));

                    
                        if (outputLayerCells.Count > 0)
                        {
                            // The "Position" random stream picks an index from 0 to count − 1
                            // among the remaining hexes.
                            int hexId = GameState.Instance.Random.GetRandom("Position").Next(outputLayerCells.Count);
                            targetHex = outputLayerCells[hexId];
                            isNeededHexFinded = true;
                            break;
                        }
                    }

                    // When both layers are blocked, the unit is left where it stands.
                    if (isNeededHexFinded)
                    {
                        movedUnitsUniqIds.Add(unitOnHex.UniqId);
                        var item = new MoveByAbilityParams
                        {
                            Hex = targetHex,
                            UnitUniqId = unitOnHex.UniqId
                        };
                        actionParams.Add(item);
                    }
                }
            }
            GameController.ExecuteAction(ActionType.MultiMove, actionParams);
        }
    }
}
