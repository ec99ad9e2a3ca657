/*
 * Debuff that adds the "onlymoral" effect to its live unit. It asks to be removed as soon as the
 * room's turn number differs from the recorded _currentStep.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityConcentrationDebuff : Ability
    {
        public AbilityConcentrationDebuff()
            : base()
        {
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            // The name check stops the effect being added twice.
            if (unit.IsLive && !(unit.HaveEffectWithName("onlymoral")))
            {
                unit.AddEffect(Id, "onlymoral");
            }
        }

        public override bool IsNeedToDelete()
        {
            // Any turn change, forward or otherwise, ends the debuff.
            return _currentStep != GameState.Instance.CurrentRoom.TurnNo;
        }
    }
}
