/*
 * Permanent marker ability that adds the "meleepenalty" effect, keyed by this ability's id, to its
 * unit on each Do. It never requests deletion.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMeleePenalty : Ability
    {
        #region Overrides of Ability

        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "meleepenalty");
        }

        #endregion
    }
}
