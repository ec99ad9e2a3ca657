/*
 * Shows and hides a UI window with optional sound, blur, a full-screen click blocker and either an
 * Animator or tween animation. Every Show overload ends in Show(Action, bool), which makes the
 * audio sources on first use, arms the blocker and then runs ShowPrivate, either at once or after
 * the blur callback. Hide can be triggered by a call, by the Escape key or by a blocker click, and
 * it ends in SuperHide once any closing animation has run. IsPressedHide and _applayWithClose are
 * the state shared between the show and hide paths, and most public entry points log exceptions
 * instead of throwing them.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class BaseWindowController : MonoBehaviour
    {
        public WindowManager.WindowName WindowName;
        public bool UseAnimation;
        public bool UseBlur;
        [HideInInspector] public bool IsActive;
        public bool IsPressedHide;

        public bool BlockScreen = true;
        public bool Sound = true;
        private bool _applayWithClose;
        private CanvasGroup _canvasGroup;
        private Animator _animator;
        private GameAudioSourceController _closeWindowAudio;
        protected GameAudioSourceController _openWindowAudio;
        private GameAudioSourceController _applyAudio;
        private Action _onCloseAction;

        /// <summary>
        /// Looks up the CanvasGroup on first access and caches it, so later reads skip
        /// GetComponent.
        /// </summary>
        public CanvasGroup CanvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = gameObject.GetComponent<CanvasGroup>();
                }
                return _canvasGroup;
            }
        }

        public Animator Animator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = gameObject.GetComponent<Animator>();
                }
                return _animator;
            }
        }

        /// <summary>
        /// Exceptions from the full Show are logged through GameState's logger rather than passed
        /// to the caller.
        /// </summary>
        public virtual void Show(bool saveScale)
        {
            try
            {
                Show(null, saveScale);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public virtual void Show()
        {
            try
            {
                Show(null, false);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Plays the apply sound and sets a flag so that the next Hide skips the close sound, which
        /// keeps the two sounds from overlapping.
        /// </summary>
        public void PlayApplyAudio()
        {
            _applyAudio.Play();
            _applayWithClose = true;
        }

        public virtual void Show(Action action)
        {
            Show(action, false);
        }

        /// <summary>
        /// The audio components are created once on the first Show and reused after that; the apply
        /// source goes on the AudioController's object rather than on this window.
        /// </summary>
        public virtual void Show(Action action, bool saveScale)
        {
            try
            {
                if (_closeWindowAudio == null)
                {
                    _closeWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("close_win", AudioType.EffectOnce);
                }
                if (_openWindowAudio == null)
                {
                    _openWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("open_win", AudioType.EffectOnce);
                }
                if (_applyAudio == null)
                {
                    _applyAudio = AudioController.I.gameObject.AddComponent<GameAudioSourceController>().Init("apply", AudioType.EffectOnce);
                }
                IsActive = true;
                // Resetting IsPressedHide here lets Hide work again after an earlier close.
                IsPressedHide = false;
                if (BlockScreen)
                {
                    WindowController.I.WindowClickBlocker.GetComponent<Image>().raycastTarget = true;
                    // Removes the old listeners first, so a blocker click closes only the window
                    // shown most recently.
                    WindowController.I.WindowClickBlocker.onClick.RemoveAllListeners();
                    WindowController.I.WindowClickBlocker.onClick.AddListener(
                        () =>
                        {
                            Hide();
                        }
                        );
                }

                if (UseBlur)
                {
                    // With blur on, the window appears only after BlurController reports the blur
                    // is enabled.
                    BlurController.Instance.EnableBlur(true, () => ShowPrivate(action, saveScale));
                }
                else
                {
                    ShowPrivate(action, saveScale);
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void ClickOnAnotheArea()
        {
        }

        /// <summary>
        /// Pops the window up: it grows to 1.2 times its base scale over 0.3 s, then settles back
        /// over 0.2 s before the callback runs. With saveScale and a current scale of 0.5, that is
        /// 0.6 then back to 0.5; without it, 1.2 then 1.
        /// </summary>
        private void ShowPrivate(Action action, bool saveScale)
        {
            float toSize = saveScale ? gameObject.transform.localScale.x * 1.2f : 1.2f;
            float fromSize = !saveScale ? 1 : gameObject.transform.localScale.x;
            gameObject.SetActive(true);
            if (_openWindowAudio != null && Sound)
            {
                _openWindowAudio.Play();
            }

            if (UseAnimation)
            {
                if (Animator != null)
                {
                    Animator.SetBool("show", true);
                }
                else
                {
                    // The tween path fades the CanvasGroup in and runs action only after both
                    // scale tweens have finished.
                    gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
                    gameObject.transform.DOScale(toSize, 0.3f).OnComplete(() =>
                                                                          gameObject.transform.DOScale(fromSize, 0.2f).OnComplete(() =>
                                                                            {
                                                                                if (action != null)
                                                                                {
                                                                                    action();
                                                                                }
                                                                            }));
                }
            }
            else
            {
                // Without animation the window is made fully opaque at once, because the hide
                // tween leaves alpha at 0.
                if (gameObject.GetComponent<CanvasGroup>() != null)
                {
                    gameObject.GetComponent<CanvasGroup>().alpha = 1;
                }
                if (action != null)
                {
                    action();
                }
            }
        }
        /// <summary>
        /// Every active window of this type reacts to Escape on the same frame.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Hide();
            }
        }

        public virtual void Hide()
        {
            try
            {
                // Guards against repeated calls, for example Escape and a blocker click together,
                // until the next Show resets the flag.
                if (IsPressedHide)
                {
                    return;
                }
                IsPressedHide = true;
                if (_closeWindowAudio != null && Sound && !_applayWithClose)
                {
                    _closeWindowAudio.Play();
                }

                // The apply flag is cleared here, so it affects only the one close that follows
                // PlayApplyAudio.
                _applayWithClose = false;
                if (BlockScreen)
                {
                    WindowController.I.WindowClickBlocker.GetComponent<Image>().raycastTarget = false;
                }

                if (UseBlur)
                {
                    BlurController.Instance.EnableBlur(false, null);
                }

                if (UseAnimation)
                {
                    if (Animator != null)
                    {
                        Animator.SetBool("show", false);

                        // Gives the Animator's close state a fixed 1 second before the window is
                        // deactivated and unloaded.
                        Waiter.Instance.Wait(1f, () => SuperHide());
                    }
                    else
                    {
                        gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.3f);
                        // Fades out over 0.3 s while shrinking to 0.6 over 0.2 s; SuperHide is
                        // tied to the scale tween.
                        gameObject.transform.DOScale(0.6f, 0.2f).OnComplete(() => { SuperHide(); });
                    }
                }
                else
                {
                    SuperHide();
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Final teardown: deactivates the object, clears IsActive, runs the one-shot close action
        /// and asks WindowManager to unload the window by WindowName.
        /// </summary>
        protected void SuperHide()
        {
            gameObject.SetActive(false);
            IsActive = false;
            DoCloseAction();
            if (WindowManager.Instance != null)
            {
                WindowManager.Instance.UnLoad(WindowName);
            }
        }

        /// <summary>
        /// Replaces any earlier action; only one close callback is held at a time.
        /// </summary>
        public void SetOnCloseAction(Action action)
        {
            _onCloseAction = action;
        }

        private void DoCloseAction()
        {
            if (_onCloseAction != null)
            {
                _onCloseAction();
                // Cleared after it runs, so each action set here fires at most once.
                _onCloseAction = null;
            }
        }
    }
}
