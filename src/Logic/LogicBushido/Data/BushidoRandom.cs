using System;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Data
{
    /// <summary>
    /// The shared deterministic random source. Both peers and the validator build it from the same
    /// seed and must draw the same numbers, so it uses its own generator (SplitMix64) instead of
    /// System.Random, whose algorithm is not fixed across runtimes. Upper bounds are exclusive, as
    /// with System.Random.
    /// </summary>
    [Serializable]
    public class BushidoRandom : IBushidoRandom
    {
        private ulong _state;

        /// <summary>
        /// A generator with the default seed, so every side draws the same sequence: each player's
        /// OrderDeck deals its first hand with one, and both peers' room hashes include the hands.
        /// </summary>
        public BushidoRandom() : this(0)
        {
        }

        public BushidoRandom(int seed)
        {
            _state = unchecked((ulong)(uint)seed);
        }

        private uint NextUInt()
        {
            unchecked
            {
                _state += 0x9E3779B97F4A7C15UL;
                ulong z = _state;
                z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
                z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
                z = z ^ (z >> 31);
                return (uint)(z >> 32);
            }
        }

        /// <summary>
        /// A number from minValue up to maxValue - 1; minValue when the range is empty.
        /// </summary>
        public int Next(int minValue, int maxValue)
        {
            if (maxValue <= minValue)
                return minValue;
            ulong range = (ulong)((long)maxValue - minValue);
            return (int)(minValue + (long)((range * NextUInt()) >> 32));
        }

        public int Next(int maxValue)
        {
            return Next(0, maxValue);
        }
    }
}
