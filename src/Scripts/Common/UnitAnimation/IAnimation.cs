using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    /// <summary>
    /// One step of AnimationViewController's queue: started by Play, the next one waits until
    /// IsComplete.
    /// </summary>
    public interface IAnimation
    {
        void Play(AnimationViewController controller);
        bool IsComplete();
    }
}
