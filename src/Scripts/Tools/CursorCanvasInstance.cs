/*
 * Exposes the most recently awakened instance through the static Instance field.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class CursorCanvasInstance : MonoBehaviour {

        public static CursorCanvasInstance Instance;

        private void Awake()
        {
            Instance = this;
        }
    }
}
