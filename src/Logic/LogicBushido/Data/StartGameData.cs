/*
 * Plain data handed over when a battle starts: the room id, the left and right players with their
 * band lists and units, the unit turn order and the map.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Cards;

namespace Assets.Logic.LogicBushido.Data
{
    public class StartGameData
    {
        public string RoomId;
        public PlayerFightData LeftPlayer;
        public PlayerFightData RightPlayer;
        public List<string> UnitsQueue;
        public Assets.Logic.LogicBushido.Map.MapData Map;
        public List<string> LeftBand;
        public List<string> RightBand;
        public List<Assets.Logic.LogicBushido.Data.Units.Unit> LeftPlayerUnits;
        public List<Assets.Logic.LogicBushido.Data.Units.Unit> RightPlayerUnits;
    }
}
