/*
 * Each time it is enabled, replaces the sibling Text's content with Helper.GetLocalizationString's
 * result for the LocalizedString key.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    [RequireComponent(typeof(Text))]
    public class Localization : MonoBehaviour
    {
        public string LocalizedString;

        void OnEnable()
        {
            GetComponent<Text>().text = Helper.GetLocalizationString(LocalizedString);
        }
    }
}
