/*
 * Replays a fixed list of integers as the game's random source, so a test gets the same rolls on
 * every run. Both fields are serialized, so the current position in the list is saved along with
 * the values.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Interfaces;
using JsonObject = Newtonsoft.Json.JsonObjectAttribute;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;
using MemberSerialization = Newtonsoft.Json.MemberSerialization;

namespace Assets.Admin.UnitTests.Scripts
{
    [System.Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class UnitTestRandom : IBushidoRandom
    {
        [JsonProperty]
        private List<int> _values;
        [JsonProperty]
        private int _queueNumber;

        public UnitTestRandom(List<int> randoms)
        {
            _values = new List<int>(randoms);
            _queueNumber = 0;
        }

        public UnitTestRandom()
        {
            _values = new List<int>();
            _queueNumber = 0;
        }

        /// <summary>
        /// Each call uses the next stored value and caps it at maxValue; minValue is not used. With
        /// values [7, 2] and maxValue 5, two calls return 5 and then 2. A third call reads past the
        /// list, and the List indexer throws.
        /// </summary>
        public int Next(int minValue, int maxValue)
        {
            var value = _values[_queueNumber] <= maxValue ? _values[_queueNumber] : maxValue;
            _queueNumber++;
            return value;
        }

        public int Next(int maxValue)
        {
            var value = _values[_queueNumber] <= maxValue ? _values[_queueNumber] : maxValue;
            _queueNumber++;
            return value;
        }
    }
}
