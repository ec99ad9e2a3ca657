/*
 * Room used to play back a recorded battle. The constructor builds a ReplayDynamicMap from the
 * recorded map data and takes the player data from it. For each step, SetUnitCurrentState replaces
 * the room's unit dynamic data, map token manager and unit queue with that step's, then refreshes
 * unit positions on the map.
 */
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;

namespace Assets.Logic.LogicBushido.Data.GameReplay
{
   public class GameReplayRoom: RoomBushido
    {
        public GameReplayRoom(ReplayMapData mapData)
        {
            _mapData = mapData;
            _currentMap = new ReplayDynamicMap(_mapData);
            _playersDatas = mapData.PlayersDatas;
            MapTokenManager = new MapTokenManager();
        }

       private ReplayMapData _mapData;

        public override MapData GetMap()
        {
            return _currentMap;
        }

        /// <summary>
        /// Clears and refills the unit data, so after the call these parts hold only the given
        /// step's state. The step's token manager and queue are assigned directly, not copied.
        /// </summary>
        public void SetUnitCurrentState(ReplayStepHolder units)
        {
            _UnitDynamicDatas.Clear();
            foreach (var replayUnitData in units.Units)
            {
                _UnitDynamicDatas.Add(replayUnitData.UnitDynamic);
            }

            MapTokenManager = units.MapTokenManager;
	        _unitsQueue = units.UnitQueue;


            // If _currentMap is not a ReplayDynamicMap, unit positions on the map are left as they
            // were.
            var currentMap = _currentMap as ReplayDynamicMap;
            if (currentMap != null)
                currentMap.SetUnitCurrentState(units.Units);
        }
    }
}
