/*
 * Instantly sets the ReThrow flag on the ability's own unit, looked up by Data.UnitUniqId; nothing
 * in this class clears it again.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityDiceReroll : AbilityInstant
    {
        public AbilityDiceReroll()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.ReThrow = true;
        }
    }
}
