/*
 * Tints a UI Image through its own material, whose shader takes a mask texture and three colors,
 * one for each of the red, green and blue mask channels. Awake copies the Image's material and
 * assigns the copy, so changes do not reach the shared material. Every setter stores its colors
 * and then calls set, which writes the mask and colors into that copy.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

[ExecuteInEditMode]
public class ImageMaskColorChanger : MonoBehaviour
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
        set();
    }

    public void setColors(Color color1, Color color2, Color color3)
    {
        Color1 = color1;
        Color2 = color2;
        Color3 = color3;
        set();
    }

    public void SetRedChannelColor(Color color)
    {
        Color1 = color;
        set();
    }

    public void SetGreenChannelColor(Color color)
    {
        Color2 = color;
        set();
    }

    public void SetBlueChannelColor(Color color)
    {
        Color3 = color;
        set();
    }

    public void setImages(string unitCode)
    {
        // Both "mm_" + unitCode and that name plus "m" must exist, for example "mm_a1" and
        // "mm_a1m", but only the first becomes the Image sprite. If either is missing, an error
        // naming the unit code is logged and nothing changes.
        var sp = BushidoAssetManager.Instance.GetSprite("mm_" + unitCode);
        var spm = BushidoAssetManager.Instance.GetSprite("mm_" + unitCode + "m");
        if (sp != null && spm != null)
        {
            Target.sprite = sp;
            set();
        }
        else
        {
            Debug.LogError("Нет спрайтов для юнита - " + unitCode);
        }
    }

    private void set()
    {
        if (Target == null)
        {
            return;
        }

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
        Target.material = _m;
    }
}
