// Stand-in for Unity's UnityEngine.Canvas and UnityEngine.CanvasGroup (inert, state kept).
namespace UnityEngine
{
    public sealed partial class Canvas : Behaviour
    {
        /// <summary>
        /// Empty here; Unity updates the layout and geometry of all canvases.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed partial class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }
}
