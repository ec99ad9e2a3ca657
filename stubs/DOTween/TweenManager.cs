// Stand-in for DOTween's tween manager and its hidden updater object: steps the live tweens once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> ActiveTweens = new List<Tween>();
        private static DOTweenComponent _updater;

        /// <summary>Registers a new tween; it takes its first step on a later frame.</summary>
        internal static T Add<T>(T t, object target, float duration, Action startup, Action<float> apply) where T : Tween
        {
            t.target = target;
            t.duration = duration;
            t.startup = startup;
            t.apply = apply;
            t.createdFrame = Time.frameCount;
            t.active = true;
            ActiveTweens.Add(t);
            EnsureUpdater();
            return t;
        }

        /// <summary>The updater lives on a DontDestroyOnLoad object made on first use (and again if it was destroyed).</summary>
        private static void EnsureUpdater()
        {
            if (_updater != null)
                return;
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _updater = go.AddComponent<DOTweenComponent>();
        }

        /// <summary>Tweens the alpha of a colour read and written through get and set.</summary>
        internal static Tweener FadeAlpha(object target, float endValue, float duration, Func<Color> get, Action<Color> set)
        {
            float from = 0f;
            return Add(new Tweener(), target, duration,
                () => from = get().a,
                p =>
                {
                    var c = get();
                    c.a = TweenLerp.Float(from, endValue, p);
                    set(c);
                });
        }

        internal static void UpdaterDestroyed(DOTweenComponent updater)
        {
            if (!ReferenceEquals(_updater, updater))
                return;
            _updater = null;
            foreach (var t in ActiveTweens)
                t.active = false;
            ActiveTweens.Clear();
        }

        internal static void Update(float deltaTime)
        {
            int frame = Time.frameCount;
            foreach (var t in ActiveTweens.ToArray())
            {
                if (!t.active || t.createdFrame == frame)
                    continue;
                var unityTarget = t.target as UnityEngine.Object;
                if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
                {
                    Remove(t);
                    continue;
                }
                try
                {
                    Step(t, deltaTime);
                }
                catch (Exception ex)
                {
                    // As DOTween's safe mode: a tween whose target is missing (null) is killed, with a warning.
                    Remove(t);
                    Debug.LogWarning("DOTween: a tween's target is missing, the tween is killed (" + ex.Message + ")");
                }
            }
        }

        private static void Step(Tween t, float deltaTime)
        {
            if (!t.started)
            {
                t.started = true;
                t.startup();
            }
            t.position += deltaTime;
            if (t.position < t.duration)
            {
                t.apply(t.position / t.duration);
                Fire(t.onUpdate);
                return;
            }

            t.apply(1f);
            t.completedLoops++;
            if (t.loops < 0 || t.completedLoops < t.loops)
            {
                // Another loop: it starts over from the start value.
                t.position = t.duration > 0f ? t.position % t.duration : 0f;
                Fire(t.onUpdate);
                t.apply(t.duration > 0f ? t.position / t.duration : 0f);
                return;
            }
            Remove(t);
            Fire(t.onUpdate);
            Fire(t.onComplete);
            Fire(t.onKill);
        }

        /// <summary>Kills the live tweens of the target; with complete, a tween that can end is sent to its end first (OnUpdate, OnComplete).</summary>
        internal static int KillByTarget(object target, bool complete)
        {
            int count = 0;
            foreach (var t in ActiveTweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target))
                    continue;
                count++;
                Remove(t);
                if (complete && t.loops >= 0)
                {
                    if (!t.started)
                    {
                        t.started = true;
                        t.startup();
                    }
                    t.apply(1f);
                    Fire(t.onUpdate);
                    Fire(t.onComplete);
                }
                Fire(t.onKill);
            }
            return count;
        }

        private static void Remove(Tween t)
        {
            t.active = false;
            ActiveTweens.Remove(t);
        }

        /// <summary>An exception in a callback is logged and does not stop the other tweens.</summary>
        private static void Fire(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>The hidden updater: steps the tweens in its Update; when it is destroyed (e.g. the engine stand-in is reset), the live tweens go with it, without callbacks.</summary>
    internal partial class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            TweenManager.UpdaterDestroyed(this);
        }
    }
}
