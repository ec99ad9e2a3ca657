/*
 * Toggles a blur effect over the scene's cameras through a lazily created singleton. Each camera
 * and canvas is found by GameObject name on first use and cached. A cached object that Unity has
 * destroyed compares equal to null, so it is looked up again after a scene change. EnableBlur
 * rebuilds the camera list, switches blur on each active camera through Helper.EnableBlur, and
 * hands the list to PrintScreen to hide or render the blurred image.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Tools
{
    class BlurController
    {
        private GameObject _cameraUI;
        private GameObject _gameCamera;
        private List<GameObject> _goList;
        private GameObject _cardCamera;
        private GameObject _decorCanvas;
        private GameObject _cardCanvas;
        private GameObject _gameCanvas;
        private GameObject _uiCanvas;
        private GameObject _decorCamera;
        private GameObject _backgroundCamera;

        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain one; it fills the
        /// camera list straight away.
        /// </summary>
        BlurController()
        {
            UpdateGOList();
        }

        GameObject CameraUI
        {
            get
            {
                if (_cameraUI == null)
                    _cameraUI = GameObject.Find("CameraUI");

                return _cameraUI;
            }
        }

        void UpdateGOList()
        {
            // The list is rebuilt from scratch on each call, so cameras created or destroyed since
            // the last call are reflected. It holds at most four cameras. CardCamera is not among
            // them, so PrintScreen never receives it even though EnableBlur toggles its blur.
            _goList = new List<GameObject>();

            if (CameraUI != null && !_goList.Contains(CameraUI))
                _goList.Add(CameraUI);
            if (GameCamera != null && !_goList.Contains(GameCamera))
                _goList.Add(GameCamera);
            if (DecorCamera != null && !_goList.Contains(DecorCamera))
                _goList.Add(DecorCamera);
            if (BackgroundCamera != null && !_goList.Contains(BackgroundCamera))
                _goList.Add(BackgroundCamera);
        }

        GameObject GameCamera
        {
            get
            {
                if (_gameCamera == null)
                    _gameCamera = GameObject.Find("Camera");

                return _gameCamera;
            }
        }

        public GameObject CardCamera
        {
            get
            {
                if (_cardCamera == null)
                    _cardCamera = GameObject.Find("CardCamera");

                return _cardCamera;
            }
        }

        public GameObject DecorCanvas
        {
            get
            {
                if (_decorCanvas == null)
                    _decorCanvas = GameObject.Find("Decor&ControlCanvas");

                return _decorCanvas;
            }
        }

        public GameObject CardCanvas
        {
            get
            {
                if (_cardCanvas == null)
                    _cardCanvas = GameObject.Find("CardCanvas");

                return _cardCanvas;
            }
        }

        public GameObject GameCanvas
        {
            get
            {
                if (_gameCanvas == null)
                    _gameCanvas = GameObject.Find("GameCanvas");

                return _gameCanvas;
            }
        }

        public GameObject UICanvas
        {
            get
            {
                if (_uiCanvas == null)
                    _uiCanvas = GameObject.Find("UICanvas");

                return _uiCanvas;
            }
        }

        public GameObject DecorCamera
        {
            get
            {
                if (_decorCamera == null)
                    _decorCamera = GameObject.Find("CameraDecor");

                return _decorCamera;
            }
        }

        public GameObject BackgroundCamera
        {
            get
            {
                if (_backgroundCamera == null)
                    _backgroundCamera = GameObject.Find("BackgroundCamera");

                return _backgroundCamera;
            }
        }

        public static BlurController Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new BlurController();

                return _instance;
            }
        }

        private static BlurController _instance;

        public void EnableBlur(bool show, Action action = null)
        {
            UpdateGOList();

            // The order matters for PrintScreen. When hiding, it is told before the cameras' blur
            // is switched off. When showing, it renders only after every camera has been switched
            // on, and the optional action is passed along to it.
            if (!show)
            {
                PrintScreen.Instance.HideBlur(_goList);
            }

            // Only active cameras are changed; an inactive one keeps whatever blur state it
            // already had.
            if (CameraUI != null && CameraUI.activeSelf)
            {
                Helper.EnableBlur(CameraUI, show);
            }

            if (GameCamera != null && GameCamera.activeSelf)
            {
                Helper.EnableBlur(GameCamera, show);
            }

            if (DecorCamera != null && DecorCamera.activeSelf)
            {
                Helper.EnableBlur(DecorCamera, show);
            }

            if (BackgroundCamera != null && BackgroundCamera.activeSelf)
            {
                Helper.EnableBlur(BackgroundCamera, show);
            }

            if (CardCamera != null && CardCamera.activeSelf)
            {
                Helper.EnableBlur(CardCamera, show);
            }

            if (show)
            {
                PrintScreen.Instance.Render(_goList, action);
            }
        }

        /// <summary>
        /// Renders cam, then copies the bottom-left 512x512 pixels of the currently active render
        /// target into a new texture; Apply uploads them to the GPU.
        /// </summary>
        private Texture2D RTImage(Camera cam)
        {
            cam.Render();

            // Create a new 512x512 texture
            var texture = new Texture2D(512, 512);
            // Read the pixels in the 512x512 Rect starting at 0,0
            texture.ReadPixels(new Rect(0, 0, 512, 512), 0, 0);
            texture.Apply();

            return texture;
        }
    }
}
