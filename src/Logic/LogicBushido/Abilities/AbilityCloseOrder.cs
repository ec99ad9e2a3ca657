/*
 * Never asks to be removed. Each run plays a hail animation on its unit and calls the base
 * DiceBuffOnMe.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCloseOrder : Ability
    {
        public AbilityCloseOrder()
            : base()
        {
        }

        /// <summary>
        /// Always false, so the dice buff is applied on every call to Do.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
            DiceBuffOnMe();
        }
    }
}
