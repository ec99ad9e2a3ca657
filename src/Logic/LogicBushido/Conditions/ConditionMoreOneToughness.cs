/*
 * Returns true when the owner's Toughness game stat is above 1, so values of 2 or more pass and 1
 * or 0 fail. A missing owner gives false.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionMoreOneToughness : Condition
    {
        public ConditionMoreOneToughness(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;
            return unit.GetGameStat("Toughness") > 1;
        }
    }
}
