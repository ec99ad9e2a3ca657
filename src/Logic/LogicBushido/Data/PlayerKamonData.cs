/*
 * Stores a player's kamon as three strings: an id plus icon and background colours. Nothing sets
 * defaults, so each starts null.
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
	public class PlayerKamonData
	{
        public string KamonId;
        public string IconColor;
        public string BackgroundColor;
    }
}
#pragma warning restore 109
