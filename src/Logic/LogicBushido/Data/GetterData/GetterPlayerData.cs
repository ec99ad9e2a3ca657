/*
 * Player payload: id, token, player data, server time and arena ratings.
 */
using System;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    class GetterPlayerData
    {
        public string Id;
        public string Token;
        public PlayerData Data;
        public DateTime ServerTime;

        public List<PlayerArenaRating> ArenaRating;
    }
}
