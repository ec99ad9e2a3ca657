/*
 * One unit in the unit list. It shows the unit's icon from Resources and its Russian name, and
 * selects the unit in the preview when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorToolsUnitCard : MonoBehaviour, IPointerClickHandler
{
    public Image UnitIcon;
    public Text UnitName;
    private string _unitCode;

    public void Init(string unitCode)
    {
        _unitCode = unitCode;
        UnitIcon.sprite = Resources.Load<Sprite>("gui/shop/Units/mm_" + unitCode);
        // The unit's Name is a localization key, so the lookup needs that key and an ru entry for
        // it.
        UnitName.text = ColorTools.Instance.StaticData.Localization.Text[ColorTools.Instance.StaticData.Units[unitCode].Name]["ru"];
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ColorToolsUnitView.Instance.SetUnit(_unitCode);
    }
}
