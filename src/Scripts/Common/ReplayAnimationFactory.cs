/*
 * Replay version of the animation factory: both enemy and own card plays become the own card
 * animation, with the card deserialized from param1, and every other type goes to the base
 * factory.
 */
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Common.UnitAnimation;

namespace Assets.Scripts.Common
{
    public class ReplayAnimationFactory : AnimationFactory
    {
        public override IAnimation GetAnimation(AnimationType type, object param1, object param2, object param3, object param4)
        {
            switch (type)
            {
                case AnimationType.EnemyCard:
                // Enemy cards fall through to the same case, so a replay shows them exactly like
                // the player's own cards.
                case AnimationType.MyCard: return new AnimationMyCardPlay(Utils.DeSerialize<Card>(param1));
            }
            return base.GetAnimation(type, param1, param2, param3, param4);
        }
    }
}
