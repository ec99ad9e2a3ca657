/*
 * Exposes the most recently awakened LoaderCanvasInstance through the static Instance field.
 */
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class LoaderCanvasInstance : MonoBehaviour
    {
        public static LoaderCanvasInstance Instance;

        void Awake()
        {
            Instance = this;
        }
    }
}
