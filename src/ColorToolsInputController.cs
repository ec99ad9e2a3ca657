/*
 * Checks one part's hex field. A valid value is previewed on the unit through OnChange, or the
 * save panel opens through OnSave.
 */
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;
using UnityEngine.UI;

public class ColorToolsInputController : MonoBehaviour
{
    public ColorTools.ColorTarget InputTarget;
    public InputField ColorField;

    public void OnChange()
    {
        // Same six-lowercase-hex rule as the panels, so partial text such as 'ff8' is ignored
        // while typing.
        if (ColorField.text.Length < 6 || !ColorTools.Instance.ColorRegex.Match(ColorField.text).Success)
            return;

        ColorTools.Instance.SetColor(InputTarget, ColorField.text);
    }

    public void OnSave()
    {
        if (ColorField.text.Length < 6 || !ColorTools.Instance.ColorRegex.Match(ColorField.text).Success)
            return;

        ColorToolsSavePanel.Instance.Show(ColorField.text);
    }
}
