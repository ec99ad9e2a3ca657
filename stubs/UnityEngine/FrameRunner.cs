// Stand-in only (no Unity counterpart): the frame loop that plays Unity's player loop for hosts and tests.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames the way Unity's player loop does. Awake and OnEnable are sent when a component is
    /// added to (or its object becomes) active. One <see cref="Step()"/>: pending scene loads; Start
    /// for behaviours that have not started; FixedUpdate; WaitForFixedUpdate coroutines; Update;
    /// coroutines waiting on null, WaitForSeconds (scaled time), AsyncOperation; LateUpdate;
    /// WaitForEndOfFrame coroutines; the Destroy calls made during the frame.
    /// </summary>
    public static partial class FrameRunner
    {
        /// <summary>Unscaled length of a frame when Step is called without one: 1/60 s.</summary>
        public const float DefaultDeltaTime = 1f / 60f;

        public static void Step()
        {
            Step(DefaultDeltaTime);
        }

        public static void Step(float deltaTime)
        {
            if (Engine.s_Phase != Engine.Phase.Idle)
                throw new InvalidOperationException("FrameRunner.Step called from inside a frame.");
            Engine.BeginFrame(deltaTime);
            try
            {
                Engine.s_Phase = Engine.Phase.Start;
                Engine.ProcessSceneLoads();
                Engine.RunStarts();
                Engine.s_Phase = Engine.Phase.Fixed;
                Engine.SendToAll("FixedUpdate");
                Engine.RunCoroutines(Engine.Phase.Fixed);
                Engine.RunStarts();
                Engine.s_Phase = Engine.Phase.Update;
                Engine.SendToAll("Update");
                Engine.RunCoroutines(Engine.Phase.Update);
                Engine.s_Phase = Engine.Phase.Late;
                Engine.SendToAll("LateUpdate");
                Engine.s_Phase = Engine.Phase.EndOfFrame;
                Engine.RunCoroutines(Engine.Phase.EndOfFrame);
                Engine.ProcessPendingDestroys();
            }
            finally
            {
                Engine.s_Phase = Engine.Phase.Idle;
            }
        }

        /// <summary>Steps frames until <paramref name="done"/> is true (checked before each frame); false if maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        /// <summary>Sends OnApplicationPause(paused) to every running behaviour, as Unity does when the app is paused or resumed.</summary>
        public static void ApplicationPause(bool paused)
        {
            Engine.SendApplicationPause(paused);
        }

        /// <summary>
        /// Destroys every object (OnDisable/OnDestroy are sent) and clears the stand-in's static state:
        /// time and frame count, timeScale, coroutines, pending destroys and scene loads, the active scene
        /// name, SceneManager.SceneBuilder, loaded resources, the in-memory PlayerPrefs (the file stays), Input's presses
        /// and the cached Application paths (the environment is read again).
        /// </summary>
        public static void Reset()
        {
            Engine.ResetObjects();
            Engine.ResetTime();
            Engine.ResetScenes();
            Resources.ResetCache();
            PlayerPrefs.ResetCache();
            Application.ResetCache();
            Random.ResetCache();
            Screen.ResetCache();
            Input.ResetCache();
        }
    }
}
