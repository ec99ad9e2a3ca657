/*
 * Animates one die for a roll: after a delay it bounces into place while cycling through face
 * sprites and moving its shadow, then lands on a hit, crit or miss sprite. Drop stores the outcome
 * and starts the delayed coroutine. DoDrop sets IsDropped so that Update flickers faces until
 * ShowResult clears it. When a separate uncounted result is given, the die bounces twice and shows
 * that result between the bounces. Missed or uncounted dice fade themselves out, and the rest stay
 * until HideAndDestroy fades and destroys the object.
 */
using System;
using System.Collections;
using Assets.Logic.LogicBushido.Core;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class DiceController : MonoBehaviour
    {
        /// <summary>
        /// Face sprites cycled in order by Update while the die is in the air.
        /// </summary>
        public Sprite[] Images;

        public SpriteRenderer Dice;

        /// <summary>
        /// Seconds of real time between face changes, measured with Time.realtimeSinceStartup, so
        /// time scale does not affect it.
        /// </summary>
        public float TimeBetweenKeys;

        public Transform Shadow;

        public Sprite Hit;

        public Sprite Crit;

        public Sprite Miss;

        public SpriteRenderer Strikethrough;

        /// <summary>
        /// Position in Images of the next face to show; it wraps to zero after the last one.
        /// </summary>
        protected int Index;

        protected float LastTime;

        /// <summary>
        /// True from DoDrop until ShowResult; Update flickers faces only while it is set.
        /// </summary>
        protected bool IsDropped;

        public enum DropResultE
        {
            Hit,
            Crit,
            Miss,
            None
        }

        /// <summary>
        /// Final outcome shown after the last bounce; Hide also uses it to decide whether the die
        /// fades out.
        /// </summary>
        private DropResultE _dropResult;

        /// <summary>
        /// Outcome shown after the first bounce; None means a single bounce straight to the final
        /// result.
        /// </summary>
        private DropResultE _dropResultUncounted;

        private bool _isBlocked;
        private bool _isNotCounted;

        /// <summary>
        /// Keeps the die and shadow hidden until a drop begins.
        /// </summary>
        public void Start()
        {
            IsDropped = false;
            Dice.gameObject.SetActive(false);
            Shadow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Waits t seconds so that several dice land staggered; exceptions from DoDrop are logged
        /// instead of escaping the coroutine.
        /// </summary>
        protected IEnumerator WaitAndDrop(float t)
        {
            yield return new WaitForSeconds(t);
            try
            {
                DoDrop();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        protected void DoDrop()
        {
            IsDropped = true;
            Dice.gameObject.SetActive(true);
            Shadow.localPosition = new Vector3(-5, -5);
            Shadow.gameObject.SetActive(true);

            // With an uncounted result, the second bounce starts from the callback of the first.
            // ShowResult has already cleared IsDropped by then, so the die keeps the uncounted
            // face during that bounce instead of flickering.
            if (_dropResultUncounted == DropResultE.None)
            {
                DropAnimation(() =>
                {
                    ShowResultAndHide(_dropResult);
                });
            }
            else
            {
                DropAnimation(() =>
                {
                    ShowResult(_dropResultUncounted);
                    DropAnimation(() =>
                        {
                            ShowResultAndHide(_dropResult);
                        });
                });
            }
            // shadow animations
            var simg = Shadow.GetComponent<SpriteRenderer>();
            // Shadow alpha dips to 0.5 and back, then to 0.75 and back, in steps of 0.25, 0.25,
            // 0.15 and 0.15 seconds. This matches the 0.5 and 0.3 second jumps of one bounce, so
            // in the two-bounce case the shadow follows only the first.
            simg.DOFade(0.5f, 0.25f)
                .OnComplete(
                    () =>
                    {
                        simg.DOFade(1f, 0.25f)
                            .OnComplete(
                                () =>
                                {
                                    simg.DOFade(0.75f, 0.15f)
                                        .OnComplete(() =>
                                        {
                                            simg.DOFade(1f, 0.15f);
                                        });
                                });
                    });

            // The shadow moves from (-5,-5) to (-50,50) as the die rises, returns to (-18,-5) on
            // landing, then shifts to (-28,10) and back for the small hop.
            Shadow.DOLocalMove(new Vector3(-50, 50), 0.25f)
                .OnComplete(
                    () =>
                    {
                        Shadow.DOLocalMove(new Vector3(-18, -5), 0.25f)
                            .OnComplete(
                                () =>
                                {
                                    Shadow.DOLocalMove(new Vector3(-28, 10), 0.15f)
                                        .OnComplete(() =>
                                        {
                                            Shadow.DOLocalMove(new Vector3(-18, -5), 0.15f);
                                        });
                                });
                    });
        }

        /// <summary>
        /// Makes one bounce: a 220-unit jump over 0.5 seconds, then a 60-unit jump over 0.3
        /// seconds. Both land at local x and y zero with z kept, and action is invoked only after
        /// the second jump.
        /// </summary>
        private void DropAnimation(TweenCallback action)
        {
            Dice.transform.DOLocalJump(new Vector3(0, 0, Dice.transform.localPosition.z), 220, 1, 0.5f).OnComplete(() =>
            {
                Dice.transform.DOLocalJump(
                    new Vector3(0, 0, Dice.transform.localPosition.z),
                    60,
                    1,
                    0.3f).OnComplete(() =>
                    {
                        if (action != null)
                        {
                            action();
                        }
                    }).SetEase(Ease.Linear);
            }).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Shows the final face, then applies the fade-out that Hide gives only to misses and
        /// uncounted dice.
        /// </summary>
        private void ShowResultAndHide(DropResultE result)
        {
            try
            {

                ShowResult(result);
                Hide();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Raises the dice-result event, stops the face flicker and picks the sprite; any value
        /// other than Hit or Crit, None included, shows Miss.
        /// </summary>
        private void ShowResult(DropResultE result)
        {
            try
            {
                Logic.LogicBushido.Core.GameEventHolder.Instance.ShowDiceResult();
                IsDropped = false;
                Dice.sprite = result == DropResultE.Hit ? Hit : result == DropResultE.Crit ? Crit : Miss;
                // Set on every call, so the strikethrough appears with the first result shown, not
                // only with the final one.
                Strikethrough.gameObject.SetActive(_isBlocked);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Counted hits and crits stay on screen. Misses and uncounted dice wait 0.2 seconds, hide
        /// the result, and slide 40 units down while the die and shadow fade over 0.5 seconds; the
        /// strikethrough is not faded here.
        /// </summary>
        private void Hide()
        {
            if (_dropResult == DropResultE.Miss ||
                _isNotCounted)
            {
                Scripts.Controllers.UI.Waiter.Instance.Wait(0.2f, () =>
                {
                    Logic.LogicBushido.Core.GameEventHolder.Instance.HideDiceResult();
                    Dice.transform.DOLocalMove(new Vector3(Dice.transform.localPosition.x, Dice.transform.localPosition.y - 40, Dice.transform.localPosition.z), 0.5f);
                    var simg = Shadow.GetComponent<SpriteRenderer>();
                    simg.DOFade(0, 0.5f);
                    Dice.DOFade(0, 0.5f);
                });
            }
        }

        /// <summary>
        /// The fields set here are read only when the delayed drop and its callbacks run, so
        /// another call before then changes what the pending drop shows.
        /// </summary>
        public void Drop(DropResultE result, float waitBeforeDrop, bool isBlocked, DropResultE uncountedResult, bool isNotCounted = false)
        {
            _dropResult = result;
            _dropResultUncounted = uncountedResult;
            _isBlocked = isBlocked;
            _isNotCounted = isNotCounted;

            StartCoroutine(WaitAndDrop(waitBeforeDrop));
        }

        /// <summary>
        /// Advances at most one face per TimeBetweenKeys; for example, with 0.05 it shows about
        /// twenty faces per second when frames come faster than that.
        /// </summary>
        public void Update()
        {
            try
            {
                if (!IsDropped)
                {
                    return;
                }

                if (Time.realtimeSinceStartup - LastTime < TimeBetweenKeys)
                {
                    return;
                }

                LastTime = Time.realtimeSinceStartup;

                Dice.sprite = Images[Index];

                Index++;

                if (Index >= Images.Length)
                {
                    Index = 0;
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Hides the result, fades the shadow, strikethrough and die over 0.5 seconds, and destroys
        /// the object when the die fade completes.
        /// </summary>
        internal void HideAndDestroy()
        {
            try
            {
                Logic.LogicBushido.Core.GameEventHolder.Instance.HideDiceResult();
                var simg = Shadow.GetComponent<SpriteRenderer>();
                simg.DOFade(0, 0.5f);
                Strikethrough.DOFade(0, 0.5f);
                Dice.DOFade(0, 0.5f).OnComplete(() =>
                {
                    Destroy(gameObject);
                });
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }
    }
}
