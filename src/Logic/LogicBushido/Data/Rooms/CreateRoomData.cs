/*
 * Carries the setup for a new two-player room: room id, map id, game mode, casual flag and one
 * PlayerStartData per player with kamon, name, level, units, deck and colors. Json.NET fills the
 * private _id and Players through their JsonProperty attributes, since neither has a setter.
 */
namespace Assets.Logic.LogicBushido.Data.Rooms
{
    using System;
    using System.Collections.Generic;
    using Units;
    using Newtonsoft.Json;

    public class CreateRoomData
    {
        public struct PlayerStartData
        {
            public string PlayerId;
            public PlayerKamonData Kamon;
            public String Name;
            public int Level;
            public Dictionary<string, UnitDynamicData> Units;
            public Dictionary<string,string> Deck;
            public Dictionary<string,string> Colors;
        }

        [JsonProperty]
        private string _id;
        [JsonProperty]
        private List<PlayerStartData> Players;
        public int MapId;
        [JsonProperty]
        public bool Casual;
        public BattleType GameMode;

        public CreateRoomData()
        {
        }

        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Players must hold at least two entries, with index 0 as left and index 1 as right; fewer
        /// throws ArgumentOutOfRangeException. The struct comes back as a copy, but its
        /// dictionaries are still shared.
        /// </summary>
        public PlayerStartData LeftPlayerData
        {
            get { return Players[0]; }
        }

        public PlayerStartData RightPlayerData
        {
            get { return Players[1]; }
        }
    }
}
