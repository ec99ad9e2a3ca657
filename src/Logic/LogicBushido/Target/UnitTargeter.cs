using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// Gives the ids of the units a unit may attack now; every attack is validated against it.
    /// </summary>
    public abstract class UnitTargeter
    {
        protected TargetData _data;

        protected UnitTargeter(TargetData data)
        {
            _data = data;
        }

        /// <summary>
        /// True when the restriction has ended and the unit should go back to the standard
        /// targeter: the ability that set it is gone from the unit, or, when no ability is named,
        /// both the turn and the round it started on have passed (the one-round rule of
        /// AbilityOneRound; a restriction set once on a turn, with round -1, ends with that turn).
        /// </summary>
        public virtual bool IsNeedToReset(Unit unit)
        {
            if (!string.IsNullOrEmpty(_data.AbilityId))
            {
                return !unit.HaveAbilityWithId(_data.AbilityId);
            }
            var room = GameState.Instance.CurrentRoom;
            return _data.StartWorkOnTurn < room.TurnNo && _data.StartWorkOnRound < room.RoundNow;
        }

        public abstract List<string> GetAvailableTargets();

        /// <summary>
        /// Enemies of the unit standing on a hex the room has worked out as reachable this turn
        /// (RoomBushido.GetCurrentUnitEnemyListMelee does the same for the current unit).
        /// </summary>
        protected List<string> GetMeleeTargets()
        {
            var room = GameState.Instance.CurrentRoom;
            var map = room.GetMap();
            var hexs = room.GetAvailableMoveHexesNoCalculate();
            var result = new List<string>();
            foreach (var enemy in room.GetEnemyListForUnit(_data.UnitId))
            {
                if (hexs.Any(x => x == map.GetUnitHex(enemy)))
                {
                    result.Add(enemy);
                }
            }
            return result;
        }

        /// <summary>
        /// Enemies of the unit that no no-shoot cell hides on the line between them (the line of
        /// sight of AIHelper.CanShoot).
        /// </summary>
        protected List<string> GetShootTargets()
        {
            var room = GameState.Instance.CurrentRoom;
            var map = room.GetMap();
            var myHex = map.GetUnitHex(_data.UnitId);
            var result = new List<string>();
            foreach (var enemy in room.GetEnemyListForUnit(_data.UnitId))
            {
                var line = MapData.Line(map.GetUnitHex(enemy), myHex);
                if (!line.Any(x => map.GetCell(x) != null && map.IsNoShoot(map.GetCell(x))))
                {
                    result.Add(enemy);
                }
            }
            return result;
        }
    }
}
