// Stand-in for Unity's UnityEngine.TextGenerator and UIVertex: no text is laid out, so there are no vertices.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class TextGenerator
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public int fontSizeUsedForBestFit { get; internal set; }

        public IList<UIVertex> verts { get { return m_Verts; } }
    }

    public partial struct UIVertex
    {
        public Vector3 position;
    }
}
