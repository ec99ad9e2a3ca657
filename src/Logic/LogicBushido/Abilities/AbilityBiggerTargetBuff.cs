/*
 * Buff that adds the "sdb" effect under its own Id to its unit and expires once the turn has moved
 * on.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBiggerTargetBuff : Ability
    {
        public AbilityBiggerTargetBuff() : base()
        {

        }

        public override void Do()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "sdb");
        }

        public override bool IsNeedToDelete()
        {
            // Deleted once the room's turn passes the turn saved by Apply; applied on turn 4, it
            // goes when TurnNo reaches 5.
            return _currentStep < GameState.Instance.CurrentRoom.TurnNo;
        }
    }
}
