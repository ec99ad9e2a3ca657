/*
 * Keeps a static handle to the background object so other code can show or hide it by switching it
 * active or inactive.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Controllers.UI
{
    class BackgroundController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null until this object has awakened.
        /// </summary>
        public static BackgroundController I { get; private set; }

        private void Awake()
        {
            I = this;
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
