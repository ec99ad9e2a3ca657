/*
 * Holds the serializable parameters of one ability use. Opt-in serialization means Json.NET writes
 * only the four fields marked JsonProperty.
 */
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    /// contain data of use
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AbilityData
    {
        [JsonProperty]
        public string UserId;
        [JsonProperty]
        public string TargetUnitUniqId;
        [JsonProperty]
        public string UnitUniqId;
        /// <summary>
        /// Target hex, for abilities aimed at a cell rather than a unit.
        /// </summary>
        [JsonProperty]
        public Hex TargetCell;
    }
}
