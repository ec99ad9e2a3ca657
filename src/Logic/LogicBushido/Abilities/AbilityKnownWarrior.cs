/*
 * Permanent ability that, once per turn, passes its unit's owner id to the current room's
 * GetMyEnemyNewCard. IsNeedToDelete always returns false, so it stays attached.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityKnownWarrior : AbilityOnceOnTurn
    {
        #region Overrides of Ability

        public override bool IsNeedToDelete()
        {
            return false;
        }

        #endregion

        #region Overrides of AbilityOnceOnTurn

        protected override void OnceOnTurnDo()
        {
            var myUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.CurrentRoom.GetMyEnemyNewCard(myUnit.OwnerId);
        }

        #endregion
    }
}
