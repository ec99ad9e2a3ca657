/*
 * Returns true when the ability owner is the room's selected unit, GetAttackDice returns null, and
 * its Agility game stat is exactly 0.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsHaveNoAgilityAndAttack : Condition
    {
        public ConditionIsHaveNoAgilityAndAttack(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);

            if (unit == null)
                return false;

            // All three nested checks must pass. Failing any one of them falls through to false.
            if (_data.UnitUniqId.Equals(GameState.Instance.CurrentRoom.SelectedUnit))
                if (unit.GetAttackDice() == null)
                    if (unit.GetGameStat("Agility") == 0)
                        return true;
            return false;
        }
    }
}
