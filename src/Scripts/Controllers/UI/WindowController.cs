using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Tools;
using System.Collections;
using UnityEngine.Events;
using Assets.Logic.LogicBushido.Data;
using System;
using Assets.Scripts.Apple;
namespace Assets.Scripts.Controllers.UI
{
    class WindowController : MonoBehaviour
    {
        public CanvasScaler WindowCanvasScaler;
        public Button WindowClickBlocker;
        public GameObject Window;
        public GameObject UpgradeWindow;
        public GameObject AuthorizationWindow;
        public GameObject Spinner;
        public Transform BigCardInfoRoot;

        private string _title;
        private string _message;
        private Button _closeButton;
        private GameObject _cameraUI;
        private GameObject _cameraDecor;
        private Image _parentImage;

        private GameAudioSourceController _closeWindowAudio;
        private GameAudioSourceController _openWindowAudio;

        public void ShowSpinner(Action action)
        {
            Spinner.transform.SetAsLastSibling();
            Spinner.SetActive(true);
            // The action runs only after two end-of-frame points, so the activated spinner passes
            // through rendering before the work starts.
            StartCoroutine(WaitForEndSpinner(action));
        }

        public void HideSpinner()
        {
            Spinner.SetActive(false);
        }

        private IEnumerator WaitForEndSpinner(Action action)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            if (action != null)
                action();
        }

        public Button CloseButton
        {
            get
            {
                // The button is looked up under Window once and cached; later reads reuse it.
                if (_closeButton == null)
                {
                    var closeButton = Window.transform.FindChild("CloseButton").gameObject;
                    if (closeButton != null)
                        _closeButton = closeButton.GetComponent<Button>();
                }
                return _closeButton;
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                // Each assignment searches Window for TitleText again and writes the text straight
                // into it.
                GameObject Title = Window.transform.FindChild("TitleText").gameObject;
                if (Title != null)
                    Title.GetComponent<Text>().text = _title;
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                GameObject Message = Window.transform.FindChild("MessageText").gameObject;
                if (Message != null)
                    Message.GetComponent<Text>().text = _message;
            }
        }

        public static WindowController I { get; private set; }
        private void Awake()
        {
            I = this;
            // On displays reported smaller than 5.5, the scaler matches width only (0 means width,
            // 1 means height).
            if (Helper.GetPhysicalDisplaySize() < 5.5f)
            {
                WindowCanvasScaler.matchWidthOrHeight = 0.0f;
            }

            _parentImage = Window.transform.parent.GetComponent<Image>();
            _closeWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("close_win", AudioType.EffectOnce);
            _openWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("open_win", AudioType.EffectOnce);
        }

        public void Show(string titleText, string messageText, UnityAction action = null)
        {
            if (_parentImage != null)
                _parentImage.DOFade(0.6f, 0.3f);

            _openWindowAudio.Play();
            // The blocker covers the screen behind the window; clicking it runs the close button's
            // listeners, the same as pressing close.
            WindowClickBlocker.GetComponent<Image>().raycastTarget = true;
            WindowClickBlocker.onClick.RemoveAllListeners();
            WindowClickBlocker.onClick.AddListener(() =>
            {
                CloseButton.onClick.Invoke();
            });
            Window.transform.parent.gameObject.SetActive(true);
            // Scale starts at zero so the tween below grows the window to 1.2 and then settles it
            // at 1.
            Window.transform.localScale = Vector3.zero;
            Window.SetActive(true);
            Title = titleText;
            Message = messageText;
            // Listeners are cleared on each Show so handlers from an earlier message don't fire.
            // OnClose is added first, then the optional action.
            CloseButton.onClick.RemoveAllListeners();
            CloseButton.onClick.AddListener(I.OnClose);
            if (action != null)
                CloseButton.onClick.AddListener(action);
            Window.SetActive(true);
            BlurController.Instance.EnableBlur(true);
            Window.transform.DOScale(1.2f, 0.3f).OnComplete(() =>
            {
                Window.transform.DOScale(1f, 0.2f);
            });
        }

        public void AddActionOnClose(UnityAction call)
        {
            // Adds to the listeners set up by the last Show; the next Show clears it.
            I.CloseButton.onClick.AddListener(call);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape calls OnClose directly, so actions added to the close button are not run
                // by it.
                OnClose();
            }
        }

        private void OnClose()
        {
            _closeWindowAudio.Play();

            if (_parentImage != null)
                _parentImage.DOFade(0, 0.2f);

            // Blur and the blocker's raycast are turned off only after the shrink tween ends.
            Window.transform.DOScale(0, 0.2f).OnComplete(() =>
            {
                BlurController.Instance.EnableBlur(false);
                WindowClickBlocker.GetComponent<Image>().raycastTarget = false;
                Window.SetActive(false);
            });
        }
    }
}
