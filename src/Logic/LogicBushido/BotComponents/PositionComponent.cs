/*
 * Scores the hexes a bot-controlled unit could move to, giving each a float priority.
 * GetHexesPriority stores the room, the unit id and the candidate hexes in protected fields, then
 * calls the subclass's GetHexesPriorityEmp, which reads those fields. The fields hold only the
 * latest call's arguments, so one instance serves one query at a time. Subclasses build integer
 * scores and pass them through SortAndExp, sometimes after Invert, to get values scaled against
 * the highest score.
 */
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Logic.LogicBushido.BotComponents
{
    public abstract class PositionComponent
    {
        protected RoomBushido _room;
        protected string _unitId;
        protected List<Hex> _availableHexs;

        protected abstract Dictionary<Hex, float> GetHexesPriorityEmp();

        protected PositionComponent()
        { }

        /// <summary>
        /// Set has to run before GetHexesPriorityEmp, because the subclass scoring and the curUnit
        /// and _currentMap properties read the fields it assigns.
        /// </summary>
        public Dictionary<Hex, float> GetHexesPriority(RoomBushido room, string unitId, List<Hex> availableHexs)
        {
            Set(room, unitId, availableHexs);
            return GetHexesPriorityEmp();
        }

        /// <summary>
        /// Orders the scores ascending and divides each by the largest, so the best hex gets 1:
        /// {A:1, B:2, C:4} becomes A 0.25, B 0.5, C 1. When the largest score is 0, the raw values
        /// are kept as floats instead of dividing by zero. An empty input returns an empty
        /// dictionary.
        /// </summary>
        protected virtual Dictionary<Hex, float> SortAndExp(Dictionary<Hex, int> resultHexes)
        {
            var sorted = resultHexes
                            .OrderBy(x => x.Value);
            Dictionary<Hex, float> res = new Dictionary<Hex, float>();

            if (resultHexes.Count == 0)
                return res;
            var maxHO = sorted.Last().Value;
            foreach (var p in sorted)
            {
                res.Add(p.Key, maxHO == 0 ? p.Value : ((float)p.Value / (float)maxHO));
            }

            return res;
        }

        /// <summary>
        /// Turns a lower-is-better score into a higher-is-better one by subtracting each value from
        /// the maximum: {A:0, B:3, C:5} becomes {A:5, B:2, C:0}.
        /// </summary>
        protected Dictionary<Hex, int> Invert(Dictionary<Hex, int> resultHexes)
        {
            Dictionary<Hex, int> res = new Dictionary<Hex, int>();

            int max = resultHexes.Values.Max();
            foreach (var t in resultHexes)
            {
                res.Add(t.Key, max - t.Value);
            }

            return res;
        }

        /// <summary>
        /// Looked up from the room's current map on every access, so it reflects moves made since
        /// Set.
        /// </summary>
        protected Unit curUnit
        {
            get
            {
                return _currentMap.GetUnitByUniqId(_unitId);
            }
        }

        protected MapData _currentMap
        {
            get
            {
                return _room.GetMap();
            }
        }

        protected void Set(RoomBushido room, string unitId, List<Hex> availableHexs)
        {
            _room = room;
            _unitId = unitId;
            _availableHexs = availableHexs;
        }
    }
}
