/*
 * Returns true when the ability owner exists and its Toughness is exactly 1.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionOneTougnessLast : Condition
    {
        public ConditionOneTougnessLast(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;
            // This reads the InGameStats dictionary directly by key, whereas
            // ConditionMoreOneToughness uses GetGameStat.
            return unit.InGameStats["Toughness"] == 1;
        }
    }
}
