/*
 * Copies a chosen paint's hex into the head, body or hand input field of ColorTools and then
 * hides.
 */
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

public class ColorToolsSelectColorPanel : MonoBehaviour
{
    public static ColorToolsSelectColorPanel Instance { get; private set; }
    public Image Background;
    private string _colorCode;

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    public void Show (string colorCode)
    {
        // The hex is kept for InserColor, and the background previews it.
        _colorCode = colorCode;
        gameObject.SetActive(true);
        Background.color = Helper.Parse(colorCode);
    }

    public void Hide ()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// target is an int so that a UI button event can pass it. By enum order, 0 is Head, 1 is Body
    /// and 2 is Hand; any other value only hides the panel.
    /// </summary>
    public void InserColor(int target)
    {
        switch ((ColorTools.ColorTarget)target)
        {
            case ColorTools.ColorTarget.Head:
                ColorTools.Instance.HeadInputField.text = _colorCode;
                break;
            case ColorTools.ColorTarget.Body:
                ColorTools.Instance.BodyInputField.text = _colorCode;
                break;
            case ColorTools.ColorTarget.Hand:
                ColorTools.Instance.HandInputField.text = _colorCode;
                break;
        }
        Hide();
    }
}
