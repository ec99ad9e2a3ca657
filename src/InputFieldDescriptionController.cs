/*
 * Restores a description label's color and text when its input field is clicked, undoing changes
 * made to it after Start, such as a red error message.
 */
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldDescriptionController : MonoBehaviour, IPointerClickHandler
{
    public Text Description;

    string _description;
    Color _startColor;
    bool _useLocalization;

    private void Start()
    {
        if(Description != null)
        {
            Localization loc = Description.GetComponent<Localization>();
            // localization component
            if(loc != null)
            {
                _useLocalization = true;
            }  

            // With a Localization component, the key is kept instead of the displayed text, and
            // each click looks it up again through Helper.
            _description = !_useLocalization ? Description.text : loc.LocalizedString;

            _startColor = Description.color;

        }
    }

    // if input field clicked change description color to normal
    // and restore description text
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Description != null)
        {
            Description.color = _startColor;
            Description.text = !_useLocalization ? _description : Helper.GetLocalizationString(_description);
        }
    }
}
