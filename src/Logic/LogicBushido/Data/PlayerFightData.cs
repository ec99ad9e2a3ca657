/*
 * Describes one fight participant by nick, id and warband. The constructor creates the
 * WarbandData, so a new instance has a warband rather than null.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.DailyQuests;

#pragma warning disable 109
namespace Assets.Logic.LogicBushido.Data
{
	public class PlayerFightData
	{
        public PlayerFightData()
        {
            Warband = new WarbandData();
        }

        public string Nick;
        public string Id;
        public WarbandData Warband;
    }
}
#pragma warning restore 109
