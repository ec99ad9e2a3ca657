/*
 * Map used during replays. It takes its id and cells from the recorded map and holds units and
 * their hexes, which are reset from each replay step.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.MapTokens;

using Assets.Logic.LogicBushido.Map;
namespace Assets.Logic.LogicBushido.Data.GameReplay
{
    public class ReplayDynamicMap: MapData   
    {
        public ReplayDynamicMap(ReplayMapData map)
        {
            _units = new List<Unit>();
            _deadUnits = new List<Unit>();
            _unitPos = new Dictionary<string, Hex>();
            _mapDataId = map.MapDataId;
            Cells = map.Cells;

        }

        /// <summary>
        /// Clears positions and units before refilling, so only this step's units remain. A
        /// duplicate UniqId within one step makes Dictionary.Add throw.
        /// </summary>
        public void SetUnitCurrentState(List<ReplayUnitData> units)
        {
	        _unitPos.Clear();
			_units.Clear();
            foreach (var replayUnitData in units)
            {
				_unitPos.Add(replayUnitData.UnitDynamic.UniqId, replayUnitData.CurrentHex);
				_units.Add(replayUnitData.Unit);
            }


        }

    }
}
