/*
 * Client game info for replays; the player's own id is whatever ID holds, empty by default.
 */
using System;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Data.GameReplay
{
    public class GameReplayGameInfo: ClientGameInfo
    {
        public string ID = String.Empty;

        public override string GetMyId()
        {
            return ID;
        }
    }
}
