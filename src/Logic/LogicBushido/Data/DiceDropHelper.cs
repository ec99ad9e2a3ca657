/*
 * Produces one die result per call and remembers recent rolls for one user, so runs of low results
 * are cut short. With the BushidoRandom source it draws 1 to 120 and maps the number onto a low
 * band (1 to 3) or a high band (4 to 6) whose boundary moves after each roll; any other source is
 * asked for Next(1, 7) directly. All fields are JSON-serialized, so the band state survives saving
 * and loading.
 */
using System;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DiceDropHelper
    {
        [JsonProperty]
        private string _userId;
        [JsonProperty]
        private int _dropChanceStart;
        [JsonProperty]
        private int _dropChanceMaximum;
        [JsonProperty]
        private int _minusOffset;
        [JsonProperty]
        private int _dropChanceMidle;
        [JsonProperty]
        private int _dropChanceDelta = 25;
        [JsonProperty]
        private int _plusOffset = 10;
        [JsonProperty]
        private int _roundValue = 120;
        [JsonProperty]
        private int _dropChanceCurrent;

        /// <summary>
        /// With the default values the middle is 120 / 6 * 3 = 60 and the start boundary is 60 + 25
        /// - 25 + 0 = 60; plusOffset replaces the field default of 10.
        /// </summary>
        public DiceDropHelper(string userId, int plusOffset = 25)
        {
            this._userId = userId;
            this._plusOffset = plusOffset;
            this._dropChanceMidle = this._roundValue / 6 * 3;
            this._dropChanceStart = this._dropChanceMidle + this._dropChanceDelta - this._plusOffset + this._minusOffset;
            this._dropChanceMaximum = 0;
            this._dropChanceCurrent = this._dropChanceStart;
        }

        /// <summary>
        /// Used by deserialization; the field initializers still run before the JSON values are
        /// written.
        /// </summary>
        [JsonConstructor]
        public DiceDropHelper()
        {
        }

        public int GetOneDiceResult()
        {
            if (GameState.Instance.Random.GetType() != RandomType.BushidoRandom)
            {
                return GameState.Instance.Random.GetRandom(this._userId).Next(1, 7);
            }
            int res = GameState.Instance.Random.GetRandom(this._userId).Next(1, 121);
            return this.OneDiceResult(res);
        }

        /// <summary>
        /// A drop below the boundary yields 1 to 3 by thirds of the range under it and lowers the
        /// boundary by 25 while it is above _dropChanceMaximum, with a floor of 1. Any other drop
        /// yields 4 to 6 by thirds of the range above and resets the boundary to its start. From 60
        /// the boundary goes 35, 10, then 1, so drops of 1 to 120 give at most three low results in
        /// a row. Example: boundary 35 and drop 50 give steps of 28.33 above 36, so 50 returns 4.
        /// </summary>
        public int OneDiceResult(int drop)
        {
            if (drop < this._dropChanceCurrent)
            {
                float dropChance = this._dropChanceCurrent / 3.0f;
                if (this._dropChanceCurrent > this._dropChanceMaximum)
                {
                    this._dropChanceCurrent -= this._dropChanceDelta;

                    if (this._dropChanceCurrent < 1)
                    {
                        this._dropChanceCurrent = 1;
                    }
                }
                for (int i = 1; i <= 3; ++i)
                {
                    if (drop < dropChance * i)
                    {
                        return i;
                    }
                }
            }
            else
            {
                float dropChance = (this._roundValue - this._dropChanceCurrent) / 3.0f;
                int tmp = this._dropChanceCurrent;
                this._dropChanceCurrent = this._dropChanceStart;
                for (int i = 1; i <= 3; ++i)
                {
                    if (drop <= dropChance * i + tmp + 1)
                    {
                        return i + 3;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns a shallow copy that carries the current boundary; afterwards the copy and the
        /// original roll independently.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
