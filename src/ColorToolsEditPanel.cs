/*
 * Edits the hex of an existing paint. Show fills the preview and the field from Paints, and OnSave
 * passes a valid value to UpdatePaint and then hides. Awake registers the Instance and hides the
 * panel.
 */
using System.Text.RegularExpressions;
using Assets.Logic.LogicBushido.Data;
using Newtonsoft.Json;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

public class ColorToolsEditPanel : MonoBehaviour
{
    public static ColorToolsEditPanel Instance { get; private set; }
    public Image Background;
    public InputField ColorHexField;
    public Text ColorName;
    private string _colorName;

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    public void Show (string colorName)
    {
        _colorName = colorName;
        ColorName.text = colorName;
        var paintData = ColorTools.Instance.StaticData.Paints[_colorName];
        Background.color = Helper.Parse(paintData.HexColor);
        ColorHexField.text = paintData.HexColor;
        gameObject.SetActive(true);
    }

    public void Hide ()
    {
        gameObject.SetActive(false);
    }

    public void OnSave()
    {
        // Needs at least six characters and a ColorRegex match. 'ff8800' is saved, while 'abc' or
        // 'FF8800' leave the panel open with no change.
        if (ColorHexField.text.Length < 6 || !ColorTools.Instance.ColorRegex.Match(ColorHexField.text).Success)
            return;

        ColorTools.Instance.UpdatePaint(_colorName, ColorHexField.text);
        Hide();
    }
}
