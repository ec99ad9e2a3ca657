// Stand-in for Unity's UnityEngine.Screen and Resolution: a 1920x1080 screen that nothing draws to.
namespace UnityEngine
{
    public sealed partial class Screen
    {
        private const int DefaultWidth = 1920;
        private const int DefaultHeight = 1080;
        private static int s_Width = DefaultWidth;
        private static int s_Height = DefaultHeight;

        public static int width { get { return s_Width; } }

        public static int height { get { return s_Height; } }

        public static float dpi { get { return 96f; } }

        public static Resolution currentResolution
        {
            get { return new Resolution(DefaultWidth, DefaultHeight); }
        }

        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution(1280, 720), new Resolution(1600, 900), new Resolution(DefaultWidth, DefaultHeight) }; }
        }

        /// <summary>
        /// Takes effect at once and ignores fullscreen, while Unity applies the change at the end
        /// of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }

        internal static void ResetCache()
        {
            s_Width = DefaultWidth;
            s_Height = DefaultHeight;
        }
    }

    public partial struct Resolution
    {
        private readonly int m_Width;
        private readonly int m_Height;

        internal Resolution(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width { get { return m_Width; } }

        public int height { get { return m_Height; } }
    }
}
