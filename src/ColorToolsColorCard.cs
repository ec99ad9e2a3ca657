/*
 * One entry in the paint list. It shows the paint's name and hex and fills its background with
 * that color, read from ColorTools.StaticData.Paints. A click opens the select panel, edit opens
 * the edit panel, and delete removes the paint along with this card.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Data;
using Newtonsoft.Json;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorToolsColorCard : MonoBehaviour, IPointerClickHandler
{
    public Image Background;
    public Text ColortName;
    private string _colorName;

    public void InitColor(string colorCode)
    {
        // The name must already be a key in Paints, or the indexer throws.
        _colorName = colorCode;
        var paintData = ColorTools.Instance.StaticData.Paints[colorCode];
        ColortName.text = colorCode + " (" + paintData.HexColor + ")";
        Background.color = Helper.Parse(paintData.HexColor);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ColorToolsSelectColorPanel.Instance.Show(ColorTools.Instance.StaticData.Paints[_colorName].HexColor);
    }

    public void OnEditClick()
    {
        ColorToolsEditPanel.Instance.Show(_colorName);
    }

    public void OnDeleteClick()
    {
        ColorTools.Instance.DeletePaint(_colorName);
        Destroy(gameObject);
    }
}
