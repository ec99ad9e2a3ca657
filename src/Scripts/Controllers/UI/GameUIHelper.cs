/*
 * Fades a full-screen black image in or out over half a second and runs a callback when the fade
 * ends, through a last-created static instance. DOKill stops a fade still running, so its
 * OnComplete callback does not fire.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class GameUIHelper : MonoBehaviour
    {
        public static GameUIHelper Instance { get; private set; }

        public Image BlackScreen;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowBlackScreen(TweenCallback callback)
        {
            BlackScreen.DOKill();
            BlackScreen.DOFade(1f, 0.5f).OnComplete(callback);
        }

        public void HideBlackScreen(TweenCallback callback)
        {
            BlackScreen.DOKill();
            BlackScreen.DOFade(0f, 0.5f).OnComplete(callback);
        }
    }
}
