/*
 * Hands out random generators by name. In the default mode each name gets its own BushidoRandom,
 * seeded from a shared counter that advances once per generator created. SetType can instead route
 * every request to one shared constant generator or to an injected one. The constructor
 * pre-creates one generator per Side value, so names added later continue the seed sequence after
 * them. Only fields marked JsonProperty are serialized, which keeps the counter and the named
 * generators across a save and load.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Interfaces;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    [Serializable, JsonObject(MemberSerialization.OptIn)]
    public class RandomManager : IRandomManager
    {
        [JsonProperty]
        private readonly Dictionary<string, IBushidoRandom> randomDictionary = new Dictionary<string, IBushidoRandom>();
        [JsonProperty]
        private int _seed;
        [JsonProperty]
        private RandomType _randomType;

        [JsonProperty]
        private ConstRandom _constRandom;
        [JsonProperty]
        private IBushidoRandom _unitTestRandom;

        /// <summary>
        /// With Seed 10 the first Side value gets seed 10 and the next gets 11, and so on; _seed
        /// ends one past the last seed used.
        /// </summary>
        public RandomManager(int Seed)
        {
            _seed = Seed;
            foreach (var r in Enum.GetValues(typeof(Side)))
            {
                this.randomDictionary.Add(r.ToString(), this.GetNewBushidoRandom());
                this._seed++;
            }
        }

        public IBushidoRandom GetRandom(string name)
        {
            switch (_randomType)
            {
                // Null or empty names share the "default" generator. An unknown name gets a new
                // generator that is stored, so repeated calls with that name continue one
                // sequence.
                case RandomType.BushidoRandom:
                    if (string.IsNullOrEmpty(name))
                        name = "default";
                    IBushidoRandom rand = null;
                    if (!randomDictionary.TryGetValue(name, out rand))
                    {
                        rand = GetNewBushidoRandom();
                        _seed++;
                        this.randomDictionary.Add(name, rand);
                    }
                return rand;
                case RandomType.ConstantRandom:
                    if (_constRandom == null)
                        _constRandom = new ConstRandom(2);
                    return _constRandom;
                case RandomType.SetRandom:
                    return _unitTestRandom;
                    // Any other type gets a fresh generator seeded with 0 on every call, and
                    // nothing is stored.
                    default:
                    return new BushidoRandom(0);
            }
        }

        public void SetConstRandom(ConstRandom random)
        {
            _constRandom = random;
        }

        public void SetUnitTestRandom(IBushidoRandom random)
        {
            _unitTestRandom = random;
        }

        private IBushidoRandom GetNewBushidoRandom()
        {
            // While searching for a seed that CheckSeed accepts, the counter wraps from
            // int.MaxValue to 0 instead of overflowing.
            while (!CheckSeed(_seed))
            {
                 if (_seed == int.MaxValue)
                    _seed = 0;
                else
                    _seed++;
            }
            return new BushidoRandom(_seed);
        }

        private bool CheckSeed(int seed)
        {
            return true;
        }

        public RandomType GetType()
        {
            return _randomType;
        }

        public void SetType(RandomType type)
        {
            // Asking for BushidoRandom while an injected generator is set keeps routing requests
            // to the injected one.
            if (type == RandomType.BushidoRandom && _unitTestRandom!=null)
                _randomType = RandomType.SetRandom;
            else
                _randomType = type;
        }
    }
}
