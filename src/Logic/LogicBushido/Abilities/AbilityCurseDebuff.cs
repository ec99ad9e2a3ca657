/*
 * One-round debuff that adds the "sdp1" effect to its unit, provided the unit can still be found.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCurseDebuff : AbilityOneRound
    {
        public AbilityCurseDebuff()
            : base()
        {
        }

        protected override void OneRoundDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            // A unit that can no longer be found is skipped.
            if (unit != null)
            {
                unit.AddEffect(Id, "sdp1");
            }
        }
    }
}
