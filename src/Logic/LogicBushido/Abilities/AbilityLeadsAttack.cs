/*
 * Permanent ability that, once per turn, calls the base AddMoral helper with its own unit and a
 * value of 3. It is never flagged for deletion.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityLeadsAttack : AbilityOnceOnTurn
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
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            AddMoral(unit, 3);
        }

        #endregion
    }
}
