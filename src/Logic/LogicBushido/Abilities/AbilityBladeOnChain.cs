/*
 * Attacks an enemy next to the owner: it takes the first hex from the owner's enemy-hex list and
 * runs a BladeOnChain action against the unit on that hex. With no enemy hexes, it does nothing.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBladeOnChain : AbilityInstant
    {
        public AbilityBladeOnChain() : base()
        {
            
        }

        protected override void InstantDo()
        {
            Unit bushiUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            CellData bushiCell = GameState.Instance.DynamycMap.GetUnitCell(bushiUnit.UniqId);
            var enemy = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(bushiUnit);
            // An empty list ends the ability without any action.
            if (enemy.Count == 0)
            {
                return;
            }
            // Takes the first hex in the list, so when there are several enemies, the list's order
            // decides the target.
            GameController.ExecuteAction(ActionType.BladeOnChain, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = GameState.Instance.DynamycMap.GetUnitOnHex(enemy.First()).UniqId
            });
        }
    }
}
