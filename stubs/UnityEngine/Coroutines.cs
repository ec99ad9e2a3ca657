// Stand-in for Unity's coroutine types: UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation.
namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    /// <summary>A running coroutine; the frame runner steps it (see Engine.Coroutines.cs).</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A scene load in progress; done on a later frame.</summary>
    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
    }
}
