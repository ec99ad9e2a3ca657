// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects (PostEffectsBase, BlurOptimized, ColorCorrectionCurves): nothing is rendered.
namespace UnityStandardAssets.ImageEffects
{
    public partial class PostEffectsBase : UnityEngine.MonoBehaviour
    {
    }

    public partial class BlurOptimized : PostEffectsBase
    {
        public float blurSize = 3.0f;
    }

    public partial class ColorCorrectionCurves : PostEffectsBase
    {
    }
}
