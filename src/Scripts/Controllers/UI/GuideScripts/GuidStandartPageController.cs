/*
 * Hands the inspector-assigned Images array to this page's TextAndFitter once, when the page
 * wakes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    public class GuidStandartPageController : MonoBehaviour
    {
        public Image[] Images;
        public TextAndFitter TextAndFitter;

        void Awake()
        {
            TextAndFitter.SetImages(Images);
        }
    }
}
