/*
 * Each Do records the current turn, sets _worked and adds the effect "sdb2" to the owner.
 * IsNeedToDelete stays false until Do has run and a later turn has begun: if Do runs on turn 4,
 * removal is requested from turn 5 on.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityGrindingWheelBuff : Ability
    {
        private int _turnNoStartDo;
        private bool _worked;

        public AbilityGrindingWheelBuff()
        {
        }

        public override bool IsNeedToDelete()
        {
            return GameState.Instance.CurrentRoom.TurnNo > _turnNoStartDo && _worked;
        }

        public override void Do()
        {
            _turnNoStartDo = GameState.Instance.CurrentRoom.TurnNo;
            _worked = true;
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit == null)
                return;
            unit.AddEffect(Id, "sdb2");
            ApplyViewForAbility();
        }
    }
}
