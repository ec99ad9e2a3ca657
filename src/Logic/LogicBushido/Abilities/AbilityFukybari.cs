/*
 * Do has no effect and IsNeedToDelete always returns false, so the ability never asks to be
 * removed.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityFukybari : Ability
    {
        public AbilityFukybari()
        {
        }

        public override void Do()
        {
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }
    }
}
