/*
 * Holds map, unit queue and deck hashes next to the unit queue and deck text, an action id, and a
 * map hash as JSON.
 */
using System.IO.Compression;

namespace Assets.Logic.LogicBushido.Data
{
    public class HashBrokenInfo
    {
        public string MapHashJSON;

        public string MapHash { get; set; }
        public string UnitQueueHash { get; set; }
        public string UnitQueue { get; set; }
        public string DeckHash { get; set; }
        public string Deck { get; set; }
        public string ActionId { get; set; }
    }
}
