// Stand-in for DOTween's tween types (Tween, Tweener, Sequence), TweenCallback and the Ease, PathType, PathMode and RotateMode enums.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A running tween. It starts on the frame after it is made (taking its start value then),
    /// moves its value in a straight line over its duration in scaled time, fires OnUpdate after
    /// every step, and on its last step sets the end value and fires OnUpdate, OnComplete and
    /// OnKill. Easing is stored, not applied. A tween whose target was destroyed is dropped quietly.
    /// </summary>
    public abstract partial class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal Action startup;
        internal Action<float> apply;
        internal int createdFrame;
        internal bool active;
        internal bool started;
        internal float position;
        internal int completedLoops;

        internal Tween()
        {
        }
    }

    public partial class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }

    public partial class Sequence : Tween
    {
        internal Sequence()
        {
        }
    }

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutBounce
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public enum RotateMode
    {
        /// <summary>To the given angles (the default).</summary>
        Fast,
        /// <summary>The given angles are added to the current local rotation.</summary>
        LocalAxisAdd
    }
}
