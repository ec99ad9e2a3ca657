/*
 * Passes while the current room reports the battle as not finished; the factory puts it ahead of
 * the kill check for KillOnMove.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionBattleNotFinished : Condition
    {
        public ConditionBattleNotFinished(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            return !GameState.Instance.CurrentRoom.BattleIsFinished();
        }
    }
}
