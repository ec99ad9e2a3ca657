/*
 * An effect definition with id, key, integer value, buff flag and icon, plus constant key strings
 * such as MoralCostBuff, which CardStatic.CostToPlay passes when it reads a unit's effect value.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class Effect
    {
        public const string Dice = "Dice";
        public const string ControlZoneIgnore = "ControlZoneIgnore";
        public const string MoralMulti = "MoralMulti";
        public const string MoralCostBuff = "MoralCostBuff";

        public const string CantRangeAttack = "cantrangeattack";

        public const string CantAbilityTarget = "cantabilitytarget";

        public const string DefenceFromRange = "defencefromrange";

        public const string OnlyMoral = "OnlyMoral";

        public string Id;
        public string Key;
        public int Value;

        public bool IsBuff;

        public string IconName;
    }
}
