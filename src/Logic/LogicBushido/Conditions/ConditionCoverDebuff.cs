/*
 * Passes when the ability's target unit exists, carries the "avoiddamage" effect with an
 * AvoidDamage value above 0, and stands exactly one hex from the ability's own unit.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionCoverDebuff : Condition
    {
        public ConditionCoverDebuff(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.TargetUnitUniqId);
            // The distance must equal 1, so a hex distance of 0 or 2 fails even when the effect is
            // present.
            if (unit != null && unit.HaveEffectWithName("avoiddamage") && unit.AvoidDamage > 0
                && MapData.GetDistanceBetweenHex(GameState.Instance.DynamycMap.GetUnitHex(_data.TargetUnitUniqId), GameState.Instance.DynamycMap.GetUnitHex(_data.UnitUniqId)) == 1)
                return true;
            return false;
        }
    }
}
