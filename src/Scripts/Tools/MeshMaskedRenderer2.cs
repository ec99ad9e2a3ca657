/*
 * Writes two textures and three colors into the target renderer's MaterialPropertyBlock every
 * frame, in edit mode as well as play mode, so the shared material stays unchanged. MeshAnim2 sets
 * TargetRenderer and calls Update to apply these to each of its children.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    [ExecuteInEditMode]
    public class MeshMaskedRenderer2 : MonoBehaviour
    {
        public Sprite MainSprite;

        public Sprite MaskSprite;

        [Tooltip("Color for RED mask channel")]
        public Color Color1 = Color.white;

        [Tooltip("Color for GREEN mask channel")]
        public Color Color2 = Color.white;

        [Tooltip("Color for BLUE mask channel")]
        public Color Color3 = Color.white;

        public Renderer TargetRenderer;


        // Update is called once per frame
        public void Update()
        {
            if (TargetRenderer == null) return;

            var props = new MaterialPropertyBlock();

            // Reading the existing block first keeps its other properties. A null sprite leaves
            // that texture as it was, and Sprite.texture is the whole texture, ignoring the
            // sprite's rect.
            TargetRenderer.GetPropertyBlock(props);

            if (MainSprite != null)
            {
                props.SetTexture("_MainTex", MainSprite.texture);
            }

            if (MaskSprite != null)
            {
                props.SetTexture("_MaskTex", MaskSprite.texture);
            }

            props.SetColor("_Color1", Color1);
            props.SetColor("_Color2", Color2);
            props.SetColor("_Color3", Color3);

            TargetRenderer.SetPropertyBlock(props);
        }

    }
}
