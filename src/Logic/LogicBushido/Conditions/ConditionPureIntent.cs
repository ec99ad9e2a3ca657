/*
 * Holds for the ability's own unit when no enemy stands in a cell next to it and the unit is
 * either an archer or a shooter that has not moved. The unit's class comes from the static config,
 * looked up by its unit code. A unit or cell that is not found makes the check fail.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionPureIntent:Condition{

        public ConditionPureIntent(Abilities.AbilityData data) : base(data){
        }


        public override bool IsComplete(){
            Unit u = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (u == null){return false;}
            CellData centerCell = GameState.Instance.DynamycMap.GetUnitCell(u.UniqId);
            if (centerCell == null){return false;}
            List<CellData> neighbours = GameState.Instance.DynamycMap.GetNeighboursEnemy(u, centerCell);

            // The parentheses put the class test first, so the no-enemy-neighbour rule applies to
            // archers and shooters alike.
            return ((Game.I.Config.Units[u.UnitCode].UnitClass == UnitClasses.class_shooter && !u.IsUnitMove()) 
                || Game.I.Config.Units[u.UnitCode].UnitClass == UnitClasses.class_archer) 
                && neighbours.Count == 0;
        }
    }
}
