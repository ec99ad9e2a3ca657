/*
 * Switches between three admin tabs so that exactly one is active after each button. Because
 * OnEnable selects the map-objects tab, the menu opens on that tab every time it is activated,
 * which Admin does after static data arrives.
 */
namespace Assets.Admin
{
    using UnityEngine;

    public class AdminTopMenuController : MonoBehaviour
    {
        public GameObject MapEditorTab;
        public GameObject MapObjectsEditorTab;
        public GameObject UnitEditorTab;

        public void OnEnable()
        {
            OnMapObjectsEditorTabButtonClick();
        }

        public void OnMapEditorTabButtonClick()
        {
            MapEditorTab.SetActive(true);
            MapObjectsEditorTab.SetActive(false);
            UnitEditorTab.SetActive(false);
        }

        public void OnMapObjectsEditorTabButtonClick()
        {
            MapEditorTab.SetActive(false);
            UnitEditorTab.SetActive(false);
            MapObjectsEditorTab.SetActive(true);
        }

        public void OnUnitTabButtonClick()
        {
            MapEditorTab.SetActive(false);
            MapObjectsEditorTab.SetActive(false);
            UnitEditorTab.SetActive(true);
        }
    }
}
