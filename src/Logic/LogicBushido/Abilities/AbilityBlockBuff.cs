/*
 * Buff that adds the "avoiddamage" effect to its unit under its Id, runs the condition check and
 * shows the buff view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBlockBuff : AbilityOneTurn
    {
        public AbilityBlockBuff() : base()
        {

        }

        protected override void OneTurnDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "avoiddamage");
            // The result of the condition check is not used here.
            CheckConditionComplete();
            ApplyViewForAbility();
        }
    }
}
