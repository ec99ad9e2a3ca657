/*
 * Buff that MainEnemyDebuff hands to the attacking unit. It adds the "sdb1" effect when its unit
 * exists and is removed once the room's turn number passes the turn in _currentStep.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMainEnemyBuff : Ability
    {
        #region Overrides of Ability

        public override void Do()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit != null)
            {
                unit.AddEffect(Id, "sdb1");
                ApplyViewForAbility();
            }
        }

        public override bool IsNeedToDelete()
        {
            return _currentStep < GameState.Instance.CurrentRoom.TurnNo;
        }

        #endregion
    }
}
