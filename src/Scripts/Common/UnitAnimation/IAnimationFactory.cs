using Assets.Logic.LogicBushido.Views;

namespace Assets.Scripts.Common.UnitAnimation
{
    /// <summary>
    /// Builds the animation for a view event from its type and up to four arguments.
    /// </summary>
    public interface IAnimationFactory
    {
        IAnimation GetAnimation(AnimationType type, object param1, object param2, object param3, object param4);
    }
}
