using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    /// <summary>
    /// Пересоздание AudioListener, особенности Unity3D во время перезагрузки камеры аудиослушателя
    /// </summary>
    public class GameAudioListenerController : MonoBehaviour
    {
        /// <summary>
        /// Adds a child with a fresh AudioListener at start; it is destroyed along with this
        /// object.
        /// </summary>
        private void Start()
        {
            var go = new GameObject("AudioListeren");
            go.AddComponent<AudioListener>();
            go.transform.SetParent(gameObject.transform);
        }
    }
}
