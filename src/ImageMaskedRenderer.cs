/*
 * Keeps a UI Image's material copy in step with a mask sprite and three channel colors by writing
 * them on every Update, which also runs in the editor. Awake assigns the copy, and Update assigns
 * it only while _isSet is false.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ImageMaskedRenderer : MonoBehaviour
{
    public Sprite MaskSprite;
    public Image Target;

    private Material _m;

    [Tooltip("Color for RED mask channel")]
    public Color Color1 = Color.white;

    [Tooltip("Color for GREEN mask channel")]
    public Color Color2 = Color.white;

    [Tooltip("Color for BLUE mask channel")]
    public Color Color3 = Color.white;

    private bool _isSet;

    public void Awake()
    {
        _m = new Material(Target.material);
        Target.material = _m;
        _isSet = true;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Target == null)
        {
            return;
        }

        // The copy is rebuilt from Target's material when _m is null, so the texture and color
        // writes below always have a material to write to.
        if (_m == null)
        {
            _m = new Material(Target.material);
        }

        if (MaskSprite != null)
        {
            _m.SetTexture("_MaskTex", MaskSprite.texture);
        }

        _m.SetColor("_Color1", Color1);
        _m.SetColor("_Color2", Color2);
        _m.SetColor("_Color3", Color3);

        if (!_isSet)
        {
            Target.material = _m;
            _isSet = true;
        }
    }
}
