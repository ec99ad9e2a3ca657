/*
 * A player's owned items: paint and kamon ids, artefact cards, boosters and a chest map. The
 * constructor sets each collection to an empty one, so a new inventory has no null collections.
 */
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Shop;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class InventoryData
    {
        public List<string> Paints;
        public List<string> Kamons;
        public List<CardData> Artefacts;
        public List<BoosterData> Boosters;
        public Dictionary<string, string> Chests; 

        public InventoryData()
        {
            Paints = new List<string>();
            Kamons = new List<string>();
            Artefacts = new List<CardData>();
            Boosters = new List<Shop.BoosterData>();
            Chests = new Dictionary<string, string>();
        }
    }
}
