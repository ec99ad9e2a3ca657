/*
 * Names a new paint. Show keeps the hex and previews it. OnSave needs a letters-only name and
 * passes both to ColorTools.SavePaint, which updates the paint instead when the name already
 * exists.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

public class ColorToolsSavePanel : MonoBehaviour
{
    public static ColorToolsSavePanel Instance { get; private set; }
    public Image Background;
    public InputField NameField;
    private string _colorHex;

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    public void Show (string colorHex)
    {
        _colorHex = colorHex;
        Background.color = Helper.Parse(colorHex);
        gameObject.SetActive(true);
    }

    public void Hide ()
    {
        gameObject.SetActive(false);
    }

    public void OnSave()
    {
        // 'sky' is saved, while an empty name or 'sky2' leaves the panel open.
        if (NameField.text.Length == 0 || !ColorTools.Instance.ColorNameRegex.Match(NameField.text).Success)
            return;

        ColorTools.Instance.SavePaint(NameField.text, _colorHex);
        Hide();
    }
}
