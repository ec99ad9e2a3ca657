/*
 * Bow debuff variant whose RangeForDebuf is fixed at 5; all other behaviour comes from
 * AbilityBowDebuf.
 */
namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityLongBow : AbilityBowDebuf
    {
        public AbilityLongBow()
        {
        }

        #region Overrides of AbilityBowDebuf

        protected override int RangeForDebuf
        {
            get { return 5; }
        }

        #endregion
    }
}
