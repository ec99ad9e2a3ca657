/*
 * Shows one card object as a tooltip beside a target and takes ownership of it, destroying the
 * previous tooltip first. The card is reparented here, placed 1.5 world units left of the target
 * and scaled to match it. It then tweens to 0.8 scale over 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;


namespace Assets.Scripts.Controllers.UI
{
    class CardToolTipController : MonoBehaviour
    {
        private GameObject _toolTipGameObject;
        public static CardToolTipController I { get; private set; }

        private void Awake()
        {
            I = this;
        }

        public void Show(Transform target, GameObject card)
        {
            Hide();
            var cardSize = card.GetComponent<RectTransform>().sizeDelta;
            var targetSize = target.GetComponent<RectTransform>().sizeDelta;
            _toolTipGameObject = card;
            _toolTipGameObject.transform.SetParent(transform, false);
            float h = 0;
            h = -1.5f;
            _toolTipGameObject.transform.position = new Vector3(target.transform.position.x + h, target.transform.position.y);
            // Starting scale makes the card cover the target exactly, e.g. a 100x150 target and a
            // 200x300 card give 0.5, which DOScale then moves to 0.8.
            _toolTipGameObject.transform.localScale = new Vector3(targetSize.x / cardSize.x, targetSize.y / cardSize.y, 1);
            
            _toolTipGameObject.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.3f);
        }

        public void Hide()
        {
            if (_toolTipGameObject != null)
                Destroy(_toolTipGameObject);
        }
    }
}
