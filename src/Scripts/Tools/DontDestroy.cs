/*
 * Keeps its GameObject alive across scene loads from the moment it awakens.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class DontDestroy : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
