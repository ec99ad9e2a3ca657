// Stand-in for Unity's renderers: UnityEngine.Renderer, SpriteRenderer, MeshRenderer, LineRenderer (inert, state kept).
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            get
            {
                if (ReferenceEquals(m_Material, null)) m_Material = new Material { name = "Default-Material (Instance)" };
                return m_Material;
            }
            set { m_Material = value; }
        }

        public string sortingLayerName { get; set; }

        /// <summary>
        /// Empty: Unity fills the given block with the renderer's properties, but here the block is
        /// left as it was.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties) { }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public sealed partial class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;

        public Sprite sprite { get; set; }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public sealed partial class LineRenderer : Renderer
    {
        public void SetVertexCount(int count) { }

        public void SetPositions(Vector3[] positions) { }
    }
}
