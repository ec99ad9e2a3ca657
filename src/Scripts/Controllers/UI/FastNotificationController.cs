/*
 * Shows a localized message at a given position. Show cancels running tweens, fades the text in
 * while it rises 150 units over ShowTimeout seconds, then fades it out while it rises 20 more over
 * the same time.
 */
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    /// <summary>
    ///Быстрое появляющееся и затухающие сообщение по центру экрана
    /// </summary>
    public class FastNotificationController : MonoBehaviour
    {

        public Text NotificationText;
        public CanvasGroup TextCanvastGroup;

        public float ShowTimeout = 1f;

        public static FastNotificationController Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void Show(string text, Vector2 position)
        {
            // Killing both tween targets first lets a new Show restart cleanly; otherwise an old
            // fade-out could hide the new text.
            transform.DOKill();
            TextCanvastGroup.DOKill();

            NotificationText.text = Helper.GetLocalizationString(text);
            transform.position = position;

            TextCanvastGroup.DOFade(1, ShowTimeout).SetEase(Ease.OutCubic);

            transform.DOLocalMoveY(transform.localPosition.y + 150, ShowTimeout).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    TextCanvastGroup.DOFade(0, ShowTimeout).SetEase(Ease.InCubic);
                    transform.DOLocalMoveY(transform.localPosition.y + 20, ShowTimeout).SetEase(Ease.InCubic);
                });

        }
    }
}
