/*
 * Logs this object's RectTransform height to the console every frame while enabled.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    public class TestMono : MonoBehaviour
    {
        private void OnEnable()
        {
        }

        void Update()
        {
            Debug.Log(GetComponent<RectTransform>().sizeDelta.y);
        }
    }
}
