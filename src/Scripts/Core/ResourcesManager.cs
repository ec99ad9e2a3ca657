/*
 * Publishes the most recently awakened component as a static instance and, on request, frees
 * loaded assets that nothing references once the current frame has finished.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public class ResourcesManager : MonoBehaviour
    {
        public static ResourcesManager Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void UnloadUnusedResources()
        {
            StartCoroutine(UnloadResources());
        }

        private IEnumerator UnloadResources()
        {
            yield return new WaitForEndOfFrame();
            Resources.UnloadUnusedAssets();   
        }
    }
}
