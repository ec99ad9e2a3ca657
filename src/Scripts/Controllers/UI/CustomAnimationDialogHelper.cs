/*
 * Shows a speech bubble with text after a short delay and hides it on the next left mouse click.
 * DoShowDialog picks a side from CurrentDirection, and a coroutine then activates the bubble and
 * floats it upward. Update runs the hide coroutine on a click while the bubble is marked as shown.
 */
using System.Collections;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CustomAnimationDialogHelper : MonoBehaviour
    {
        public GameObject Dialog;
        private int CurrentDirection = 2;
        private bool _isDialogShow;

        internal void DoShowDialog(string text, float duration)
        {
            // Below 3 the bubble sits at x=180 with its image unflipped; otherwise it sits at
            // x=-180 with the image mirrored by a -1 X scale.
            if (CurrentDirection < 3)
            {
                Dialog.transform.localPosition = new Vector3(180, 200, -1300);
                Helper.GetChildByName(Dialog, "Image").transform.localScale = new Vector3(1, 1);
            }
            else
            {
                Dialog.transform.localPosition = new Vector3(-180, 200, -1300);
                Helper.GetChildByName(Dialog, "Image").transform.localScale = new Vector3(-1, 1);
            }

            _isDialogShow = true;
            StartCoroutine(DoShowDialog(0.5f, text));

        }

        private IEnumerator DoShowDialog(float duration, string text)
        {
            yield return new WaitForSeconds(duration);
            Dialog.SetActive(true);
            // DOKill(true) completes any running tween first, so the 20-unit rise starts from a
            // settled position.
            Dialog.transform.DOKill(true);
            Dialog.transform.DOLocalMoveY(Dialog.transform.localPosition.y + 20, 1f);
            Text textUI = Helper.GetChildByName(Dialog, "Text").GetComponent<Text>();
            textUI.text = text;
        }

        private IEnumerator DoHideDialog(float duration)
        {
            yield return new WaitForSeconds(duration);
            Text textUI = Helper.GetChildByName(Dialog, "Text").GetComponent<Text>();
            textUI.text = string.Empty;
            Dialog.SetActive(false);
            Dialog.transform.DOKill(true);
            // Zero duration snaps the bubble down by the 20 units gained on show, after
            // DOKill(true) has completed the rise.
            Dialog.transform.DOLocalMoveY(Dialog.transform.localPosition.y - 20, 0);
            _isDialogShow = false;
            // This also cancels a show coroutine still waiting out its half second, so an early
            // click cannot reopen the bubble.
            StopAllCoroutines();
        }

        public bool IsDialogShow()
        {
            return _isDialogShow;
        }
        private void Update()
        {
            if (_isDialogShow && Input.GetMouseButtonDown(0))
            {
                StartCoroutine(DoHideDialog(0f));
            }
        }
    }
}
