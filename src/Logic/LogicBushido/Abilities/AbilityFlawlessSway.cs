/*
 * Instantly runs a FlawlessSway action from the owner against the unit standing on the first cell
 * returned by the map's enemy-neighbour query around the owner's cell.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityFlawlessSway : AbilityInstant
    {
        public AbilityFlawlessSway()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            var unitCell = GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);
            var freeNeighbourEnemyCells = GameState.Instance.DynamycMap.GetNeighboursEnemy(unit, unitCell);
            // With no such cell the action is skipped, but the ability is still marked for
            // deletion because AbilityInstant sets that flag before InstantDo runs.
            if (freeNeighbourEnemyCells.Count == 0)
                return;

            var kickActionParams = new ActionKickUnit.KickActionParams {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = GameState.Instance.DynamycMap.GetUnitOnCell(freeNeighbourEnemyCells.First()).UniqId
            };
            GameController.ExecuteAction(ActionType.FlawlessSway, kickActionParams);
        }

    }
}
