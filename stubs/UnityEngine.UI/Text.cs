// Stand-in for Unity's UnityEngine.UI.Text: the string is kept; no glyphs are laid out.
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;
        private TextGenerator m_TextCache;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public bool resizeTextForBestFit { get; set; }

        /// <summary>Nothing is laid out here, so the generator holds no vertices.</summary>
        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        /// <summary>Layout is inert: the text takes no width.</summary>
        public virtual float preferredWidth
        {
            get { return 0f; }
        }
    }
}
