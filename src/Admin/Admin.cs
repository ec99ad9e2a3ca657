using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.JSONObject;
using Assets.SocketIO.Scripts.SocketIO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Assets.Admin
{
    public class Admin : MonoBehaviour
    {

        public static Admin I { get; private set; }
        public SocketIOComponent MapEditorSocket;
        public string ObjectsPrefabsPath;

        public RectTransform GameCanvas;

        public Camera UiCam;
        public Vector2 MapSize = new Vector2(4096, 3072);
        public float ZoomSpeed = 150f;
        public float MaxZoom = 1.5f;
        public float MinZoom = 0.8f;

        /// <summary>
        /// Orthographic size captured at Start; the zoom limits are fractions of it.
        /// </summary>
        private float _staticZoomSize;
        /// <summary>
        /// Hex geometry: HexR is half a cell's width, and HexS + HexH is the row pitch (81 with the
        /// defaults).
        /// </summary>
        public float HexS = 54;
        public float HexH = 27;
        public float HexR = 75;

        private bool _onGetConfig = false;
        public Logic.LogicBushido.Data.ConfigData Config;

        public MapObjectEditor MapObjectEditor;
        public MapEditorController MapEditorController;
        public UnitEditor UnitEditorController;
        public UnitAbilityEditor UnitAbilityEditor;
        public AbilityEditor AbilityEditor;
        public GameObject AdminTopMenu;

        public void Start()
        {
            I = this;
            _staticZoomSize = UiCam.orthographicSize;

            MapEditorSocket.On("StaticData", OnGetStaticData);
            MapEditorSocket.On("ConnectionOpen", ConnectionOppened);
            MapEditorSocket.On("MapSaved", MapSaved);
        }

        /// <summary>
        /// Each new connection asks for the full static data.
        /// </summary>
        public void ConnectionOppened(SocketIOEvent e)
        {
            MapEditorSocket.Emit("GetStaticData");
            Debug.Log("Connection oppened");
        }

        /// <summary>
        /// After a save, the static data is requested again, which ends in OnGetStaticData and
        /// re-initializes the editors.
        /// </summary>
        public void MapSaved(SocketIOEvent e)
        {
            Debug.Log("Map saved!");
            MapEditorSocket.Emit("GetStaticData");
        }

        public void OnGetStaticData(SocketIOEvent e)
        {
            Debug.Log("Getting static data!");
            // Config and Maps are only assigned while they are still null, so later events keep
            // the data that arrived first.
            if (e.data.HasField("ConfigData") && Logic.LogicBushido.Data.Game.I.Config == null) {
                var config = Utils.FromJson<ConfigData>(e.data.GetField("ConfigData").GetField("Data").ToString());

                if (Logic.LogicBushido.Data.Game.I != null)
                    Logic.LogicBushido.Data.Game.I.Config = config;
            }

            if (e.data.HasField("MapsData") && Logic.LogicBushido.Data.Game.I.Maps == null) {
                var maps = Utils.FromJson<MapsStorage>(e.data.GetField("MapsData").ToString());
                if (Logic.LogicBushido.Data.Game.I != null)
                    Logic.LogicBushido.Data.Game.I.Maps = maps;
            }

            // Runs on every static data event, even when nothing new was stored, so every editor
            // is rebuilt each time.
            OnGetConfig();
        }

        public void OnDestroy()
        {
        }

        private void OnGetConfig()
        {
            Debug.Log("OnGetConfig");
            Config = Logic.LogicBushido.Data.Game.I.Config;
            // The top menu is shown only after the config exists, because its tabs read it.
            AdminTopMenu.SetActive(true);
            MapObjectEditor.Init();
            MapEditorController.Init();
            UnitEditorController.Init();
            UnitAbilityEditor.Init();
            AbilityEditor.Init();
        }

        private void Update()
        {
            if (Input.mouseScrollDelta != Vector2.zero)
                ZoomMap(Input.mouseScrollDelta.y);
        }

        /// <summary>
        /// Odd rows are shifted right by HexR to make the staggered layout, and rows step down by
        /// HexS + HexH. With the defaults, hex (2, 3) maps to x = 2*150 + 75 = 375 and y = -3*81 =
        /// -243. A null hex maps to the origin.
        /// </summary>
        public Vector3 HexToWorld(Hex hex, float z = 0)
        {
            return hex == null
                ? Vector3.zero
                : new Vector3
                {
                    x = hex.X * 2 *HexR + (Mathf.RoundToInt(hex.Y) & 1) * HexR,
                    y = -(hex.Y) * (HexH + HexS),
                    z = z
                };
        }

        public Hex WorldToHex(Vector2 world) {
            Hex hex = new Hex();

            // The input must be a screen position. It goes through the UI camera and into this
            // object's local space.
            Vector2 posAbs = transform.InverseTransformPoint(UiCam.ScreenToWorldPoint(world));

            // First guess of column and row from the cell pitch: 2*HexR = 150 wide and HexS + HexH
            // = 81 tall with the defaults.
            int xd = Mathf.RoundToInt(posAbs.x / (HexR * 2));
            int yd = Mathf.RoundToInt((posAbs.y) / (HexS + HexH));

            // xm and ym are offsets inside the guessed cell. They decide which side of a slanted
            // hex edge the point lies on.
            int xm = Mathf.RoundToInt(posAbs.x - xd * (HexR * 2) + HexR);
            int ym = Mathf.RoundToInt(yd * (HexS + HexH) + (HexS + HexH) / 2 - posAbs.y);

            // Slope of the slanted edges, 27/75 = 0.36 with the defaults.
            float k = HexH / HexR;

            hex.X = xd;
            hex.Y = yd;

            // Odd and even rows are staggered differently, so each kind has its own edge tests. A
            // test may move the guess one row on, and for points left of an edge also one column
            // back.
            if ((yd & 1) == 1) {
                if (xm >= HexR) {
                    if (ym < 2 * HexH - xm * k) hex.Y++;
                }
                else {
                    if (ym < xm * k) {
                        hex.Y++;
                    }
                    else {
                        hex.X--;
                    }
                }
            }
            else {
                if (ym < HexH - xm * k) {
                    hex.X--;
                    hex.Y++;
                }
                if (ym < -HexH + xm * k) {
                    hex.Y++;
                }
            }

            // Rows lie at negative y (see HexToWorld), so the computed row is negative and is
            // negated here.
            hex.Y *= -1;

            return hex;
        }

        private void ZoomMap(float zoom)
        {
            // A positive wheel delta shrinks the orthographic size, which zooms in. Each unit of
            // delta changes the size by ZoomSpeed.
            var size = UiCam.orthographicSize - zoom * ZoomSpeed;
            var zoomPercent = size / _staticZoomSize;

            // The target size is clamped relative to the size at Start. With a starting size of
            // 540, it stays between 432 and 810.
            if (zoomPercent > MaxZoom)
                size = MaxZoom * _staticZoomSize;

            if (zoomPercent < MinZoom)
                size = MinZoom * _staticZoomSize;

            // DOTween animates the size over half a second.
            UiCam.DOOrthoSize(size, 0.5f);
        }

        /// <summary>
        /// Returns newPos moved so that the camera's view stays between -sizeDelta and +sizeDelta
        /// of GameCanvas on each axis; z is kept.
        /// </summary>
        public Vector3 CameraClampPosition(Vector3 newPos)
        {
            // The target and the view bounds are rounded to whole units before they are compared.
            newPos = new Vector3(Mathf.Round(newPos.x), Mathf.Round(newPos.y), newPos.z);
            // The view size in world units comes from the corners of the camera's pixel rectangle,
            // so it follows the current zoom.
            var cameraMinBound = UiCam.ScreenToWorldPoint(new Vector2(UiCam.pixelRect.xMin, UiCam.pixelRect.yMin));
            cameraMinBound = new Vector2(Mathf.Round(cameraMinBound.x), Mathf.Round(cameraMinBound.y));
            var cameraMaxBound = UiCam.ScreenToWorldPoint(new Vector2(UiCam.pixelRect.xMax, UiCam.pixelRect.yMax));
            cameraMaxBound = new Vector2(Mathf.Round(cameraMaxBound.x), Mathf.Round(cameraMaxBound.y));
            var viewWidth = Mathf.Abs(cameraMaxBound.x - cameraMinBound.x);
            var viewHeight = Mathf.Abs(cameraMaxBound.y - cameraMinBound.y);

            var left = newPos.x - viewWidth * 0.5f;
            var right = newPos.x + viewWidth * 0.5f;
            var down = newPos.y - viewHeight * 0.5f;
            var up = newPos.y + viewHeight * 0.5f;

            var ofsX = Mathf.Round(GameCanvas.sizeDelta.x);
            var ofsY = Mathf.Round(GameCanvas.sizeDelta.y);

            // For example, with a view 1000 wide and ofsX 2048, x = -1700 gives left = -2200, so x
            // becomes -2048 + 500 = -1548.
            if (left <= -ofsX)
                newPos.x = -ofsX + viewWidth / 2;
            if (right >= ofsX)
                newPos.x = ofsX - viewWidth / 2;
            if (down <= -ofsY)
                newPos.y = +viewHeight / 2 - ofsY;
            if (up >= ofsY)
                newPos.y = -viewHeight / 2 + ofsY;

            return newPos;
        }
    }
}
