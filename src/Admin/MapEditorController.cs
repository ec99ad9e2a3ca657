/*
 * Runs an in-game hex map editor. Init fills a blank map with passable cells and builds one button
 * per configured map object, and later clicks on the map apply whichever tool is selected. Two
 * fields hold the selection: _selectedObstucle is an object id and is empty when no object tool is
 * active, and _selectPass is a passability or marker code and is -999 when unset. The object
 * branch is checked first, so it wins if both are set. Edits go into Map, and UpdateMapPass
 * redraws its markers from scratch; OnGetMap loads a map and OnSaveButtonClick emits Map as JSON
 * over the editor socket.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Admin
{
    public class MapEditorController : MonoBehaviour, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Set in Start, so it stays null until this component's first Start has run;
        /// MapLayerHelper checks for that before forwarding events.
        /// </summary>
        public static MapEditorController I {get;private set;}
        public Material WaterFlowMaterial;
        public string ObjPath = "MapObjects/";
        public Transform ObjectsButtonsRoot;
        public GameObject ObjectButtonPrefab;
        public GameObject WorkLayer;
        public Toggle Skirmish;

        /// <summary>
        /// One button per configured map object, rebuilt on every UpdateObjectsList call.
        /// </summary>
        private readonly List<GameObject> _buttons = new List<GameObject>();
        /// <summary>
        /// Marker objects drawn by UpdateMapPass; every call destroys and recreates all of them.
        /// </summary>
        private readonly List<GameObject> _pass = new List<GameObject>();
        /// <summary>
        /// Placed object instances under ObjectsRoot. A right click finds the one to remove by
        /// matching object name and anchor hex.
        /// </summary>
        private readonly List<GameObject> _objects = new List<GameObject>();

        /// <summary>
        /// Id of the map object to place on the next click; empty means no object tool is active.
        /// </summary>
        private string _selectedObstucle;
        /// <summary>
        /// Code applied on the next click, or -999 for none. Codes -5 to -8 add marker positions,
        /// and any other value is written into the clicked cell's Passability.
        /// </summary>
        private int _selectPass;

        private Hex _prevHex = new Hex();
        /// <summary>
        /// True between OnBeginDrag and OnEndDrag, so the click that ends a camera pan does not
        /// also edit the map.
        /// </summary>
        private bool _isDragged;

        public MapStatic Map;

        public InputField MapName;
        public InputField BackgroundName;
        public InputField BorderName;

        public Hex CursorHex;
        public Transform CursorHexTransform;
        public Transform ObjectsRoot;
        public Transform PassRoot;

        public SpriteRenderer[] MapBacks;
        public SpriteRenderer[] MapBackImages;
        public SpriteRenderer[] MapBorderImages;

        public Sprite DefaultSprite;
        public Sprite UnPass;
        public Sprite NormalPass;
        public GameObject NoPass;
        public GameObject NoShoot;
        public GameObject LeftDefaultPrefab;
        public GameObject RightDefaultPrefab;
        public GameObject MapTokenPrefab;
        public GameObject RandomCoverPrefab;
        public GameObject MapObjectPrefab;

        public void Start()
        {
            I = this;
            Init();
        }

        public void OnEnable()
        {
            WorkLayer.SetActive(true);
        }

        public void OnDisable()
        {
            if (WorkLayer != null)
            {
                WorkLayer.SetActive(false);
            }
        }

        public void Update()
        {
            var pos = Input.mousePosition;
            // Recomputed every frame from the mouse, and the cursor highlight is hidden whenever
            // the hex falls outside the map.
            CursorHex = Admin.I.WorldToHex(pos);

            if (MapStatic.IsHexValid(CursorHex))
            {
                CursorHexTransform.gameObject.SetActive(true);
                var hexPos = Admin.I.HexToWorld(CursorHex, -1f);
                CursorHexTransform.localPosition = hexPos;

                if (_prevHex.X != CursorHex.X ||
                    _prevHex.Y != CursorHex.Y)
                {
                    _prevHex = CursorHex;
                }
            }
            else
            {
                CursorHexTransform.gameObject.SetActive(false);
            }
        }

        internal void Init()
        {
            _selectedObstucle = String.Empty;
            _selectPass = -999;

            Map = new MapStatic();
            // Scans a 60 by 60 coordinate square, -30 to 29 on each axis, and keeps only hexes
            // that IsHexValid accepts, so the new map has exactly the valid cells inside that
            // square.
            for (var i = -30; i < 30; i++)
            {
                for (var j = -30; j < 30; j++)
                {
                    var hex = new Hex(i, j);
                    if (!MapStatic.IsHexValid(hex)) continue;

                    // New cells start passable (0) and hold no object.
                    var cd = new CellData
                    {
                        Hex = hex,
                        Passability = 0,
                        ObjectId = string.Empty
                    };

                    Map.Cells.Add(cd);
                }
            }

            UpdateObjectsList();
        }

        public void UpdateObjectsList()
        {

            // Old buttons are destroyed first, so repeated calls do not stack duplicates.
            foreach (var b in _buttons)
            {
                Destroy(b);
            }

            _buttons.Clear();
            foreach (var item in Admin.I.Config.MapObjects)
            {
                var newItem = Instantiate(ObjectButtonPrefab);
                // The button name is the config key, and OnObjectButtonClick reads it back as the
                // object id, so the two must stay equal.
                newItem.name = item.Key;
                newItem.transform.SetParent(ObjectsButtonsRoot);
                _buttons.Add(newItem);
                var helper = newItem.GetComponent<MapObjectEditorButtonHelper>();
                helper.Init(item.Value);
                var b = newItem.GetComponent<Button>();
                b.onClick.AddListener(OnObjectButtonClick);
            }

            var rect = ObjectsButtonsRoot.GetComponent<RectTransform>();
            // Sizes the scroll content at 100 units per button; for example, 7 objects give a
            // height of 700.
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100 * _buttons.Count);
        }

        void LateUpdate()
        {
            ChechkObjectsForHideShow();

        }

        /// <summary>
        /// Runs every frame after Update. It hides each placed object whose shadow zone contains
        /// the hex under the mouse and shows every other one.
        /// </summary>
        void ChechkObjectsForHideShow()
        {
            // Map is null until Init has run.
            if (Map == null) return;

            var pos = Input.mousePosition;
            Hex markerPos = Admin.I.WorldToHex(pos);
            for (var i = 0; i < _objects.Count; i++)
            {
                var o = _objects[i];
                var moc = o.GetComponent<MapObjectController>();

                if (moc.IsInShadowZone(markerPos))
                {
                    moc.DoHide();
                }
                else
                {
                    moc.DoShow();
                }
            }
        }

        void OnObjectButtonClick()
        {
            // The selected object is the clicked button, whose name UpdateObjectsList set to the
            // object id.
            var id = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
            // Clears any earlier tool and destroys its preview before a new preview is made.
            CancelSetup();
            _selectedObstucle = id;
            _selectPass = -999;

            // The preview is parented to the cursor highlight and sits at its local origin, so it
            // follows the cursor. Its Position is (0,0) because it is placed relative to the
            // cursor, and CancelSetup later destroys it as the cursor's first child.
            var mo = Instantiate(MapObjectPrefab);
            mo.transform.SetParent(CursorHexTransform);
            mo.transform.localPosition = Vector3.zero;
            var moc = mo.GetComponent<MapObjectController>();
            Debug.Log(moc);
            moc.Object = Admin.I.Config.GetMapObjectByName(id);
            moc.Position = new Hex(0, 0);

            moc.Init();
        }

        public void OnPassClick()
        {
            CancelSetup();
            _selectedObstucle = string.Empty;
            // The clicked button's name must be an integer string; for example, "-1" selects the
            // impassable tool. Convert.ToInt32 throws a FormatException for any other text.
            _selectPass = Convert.ToInt32(EventSystem.current.currentSelectedGameObject.name);
        }


        void CancelSetup()
        {
            _selectedObstucle = String.Empty;
            _selectPass = -999;

            // Only the first child is destroyed, which is the preview made by OnObjectButtonClick.
            if (CursorHexTransform.childCount > 0)
            {
                Destroy(CursorHexTransform.GetChild(0).gameObject);
            }
        }

        public void UpdateMapPass()
        {
            // Every earlier marker is destroyed, so the drawing always matches Map's current
            // state.
            foreach (var i in _pass)
            {
                Destroy(i);
            }

            _pass.Clear();

            foreach (var cd in Map.Cells)
            {
                // -1 draws NoPass, -2 draws NoShoot and -3 draws both. Any other value, such as 0,
                // draws nothing.
                if (cd.Passability == -1)
                {
                    var cmp = Instantiate(NoPass);
                    cmp.transform.SetParent(PassRoot);
                    cmp.transform.localPosition = Admin.I.HexToWorld(cd.Hex);
                    _pass.Add(cmp);
                }
                if (cd.Passability == -2)
                {
                    var cms = Instantiate(NoShoot);
                    cms.transform.SetParent(PassRoot);
                    cms.transform.localPosition = Admin.I.HexToWorld(cd.Hex);
                    _pass.Add(cms);
                }
                if (cd.Passability == -3)
                {
                    var cms = Instantiate(NoShoot);
                    cms.transform.SetParent(PassRoot);
                    cms.transform.localPosition = Admin.I.HexToWorld(cd.Hex);
                    _pass.Add(cms);
                    var cmp = Instantiate(NoPass);
                    cmp.transform.SetParent(PassRoot);
                    cmp.transform.localPosition = Admin.I.HexToWorld(cd.Hex);
                    _pass.Add(cmp);
                }
            }

            // Each entry in the position lists gets its own marker, so a repeated hex draws twice
            // until ClearDefList trims the left and right lists.
            foreach (var hex in Map.DefaultLeftPositions)
            {
                var defPref = Instantiate(LeftDefaultPrefab);
                defPref.transform.SetParent(PassRoot);
                defPref.transform.localPosition = Admin.I.HexToWorld(hex);
                _pass.Add(defPref);
            }

            foreach (var hex in Map.DefaultRightPositions)
            {
                var defPref = Instantiate(RightDefaultPrefab);
                defPref.transform.SetParent(PassRoot);
                defPref.transform.localPosition = Admin.I.HexToWorld(hex);
                _pass.Add(defPref);
            }

            // These two lists can be null, because the -7 and -8 tools create them only on first
            // use.
            if (Map.MapTokenPositions != null)
            {
                foreach (var hex in Map.MapTokenPositions)
                {
                    var defPref = Instantiate(MapTokenPrefab);
                    defPref.transform.SetParent(PassRoot);
                    defPref.transform.localPosition = Admin.I.HexToWorld(hex);
                    _pass.Add(defPref);
                }
            }

            if (Map.RandomMapObjectsPositions != null)
            {
                foreach (var hex in Map.RandomMapObjectsPositions)
                {
                    var defPref = Instantiate(RandomCoverPrefab);
                    defPref.transform.SetParent(PassRoot);
                    defPref.transform.localPosition = Admin.I.HexToWorld(hex);
                    _pass.Add(defPref);
                }
            }
        }

        /// <summary>
        /// Removes repeated coordinates, matched by X and Y, from both default position lists. For
        /// example, a left list of (1,2),(3,4),(1,2),(1,2) finds three (1,2) entries when i is 0
        /// and removes two, leaving two entries. It runs before saving and after loading.
        /// </summary>
        public void ClearDefList()
        {
            // Count is re-read on every pass, so entries removed inside the loop shorten it.
            for (var i = 0; i < Map.DefaultLeftPositions.Count; i++)
            {
                var item = Map.DefaultLeftPositions[i];
                var items = Map.DefaultLeftPositions.FindAll(x => x.X == item.X && x.Y == item.Y);

                if (items.Count <= 1)
                {
                    continue;
                }

                for (var j = 1; j<items.Count; j++)
                {
                    Map.DefaultLeftPositions.Remove(items[j]);
                }                
            }

            for (var i = 0; i < Map.DefaultRightPositions.Count; i++)
            {
                var item = Map.DefaultRightPositions[i];
                var items = Map.DefaultRightPositions.FindAll(x => x.X == item.X && x.Y == item.Y);

                if (items.Count <= 1)
                {
                    continue;
                }

                for (var j = 1; j < items.Count; j++)
                {
                    Map.DefaultRightPositions.Remove(items[j]);
                }
            }
        }

        public void OnLoadButtonClick()
        {
            // A name with no matching map leaves the current map as it is.
            var newMap = Game.I.Maps.GetMapByName(MapName.text);
            if (newMap != null)
            {
                OnGetMap(newMap);
            }
        }

        public void OnSaveButtonClick()
        {
            // Duplicates are trimmed, then the UI fields are copied into Map, and only then is Map
            // serialized.
            ClearDefList();
            Map.Name = MapName.text;
            Map.Skirmish = Skirmish.isOn;
            Map.MapBackground = BackgroundName.text;
            Map.MapBorderName = BorderName.text;

            var js = new JSONObject(Utils.ToJson(Map));
            Admin.I.MapEditorSocket.Emit("SaveMap", js);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Moves the UI camera against the pointer delta so the map appears to follow the
            // pointer; a delta of (5,0) moves the camera 5 units left.
            var scenePos = Admin.I.UiCam.transform.localPosition - new Vector3(eventData.delta.x, eventData.delta.y);
            Admin.I.UiCam.transform.localPosition = scenePos;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_isDragged)
            {
                return;
            }

            var pos = eventData.position;
            var hexPos = Admin.I.WorldToHex(pos);
            Debug.Log(hexPos.X + ":" + hexPos.Y);
            // A right click removes the placed object anchored on this cell and resets the cell to
            // passable. Execution then continues, and the selected tool is
            // still applied.
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                // CancelSetup resets both selections, so after a right click neither tool branch
                // below finds a tool to apply.
                CancelSetup();
                var cell = Map.GetCell(hexPos);

                // Clicks outside the map do nothing.
                if (!MapStatic.IsHexValid(hexPos))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(cell.ObjectId))
                {
                    // Removes only the first instance whose object name and anchor hex both match
                    // this cell.
                    for (var i = 0; i < _objects.Count; i++)
                    {
                        var item = _objects[i];
                        var o = item.GetComponent<MapObjectController>();
                        if (o.Object.Name != cell.ObjectId || o.Position.X != hexPos.X || o.Position.Y != hexPos.Y)
                        {
                            continue;
                        }

                        Destroy(_objects[i]);
                        _objects.RemoveAt(i);
                        break;
                    }

                    // The cell becomes empty and passable whether or not an instance matched.
                    cell.ObjectId = String.Empty;
                    cell.Passability = 0;

                }
            }

            // A middle click returns before any tool is applied.
            if (eventData.button == PointerEventData.InputButton.Middle)
            {
                return;
            }

            if (!MapStatic.IsHexValid(hexPos))
            {
                return;
            }

            var cellData = Map.GetCell(hexPos);

            if (_selectedObstucle != string.Empty)
            {
                // The clicked hex becomes the object's anchor, and the instance is drawn there.
                var o = Instantiate(MapObjectPrefab);
                o.transform.SetParent(ObjectsRoot);
                o.transform.localPosition = Admin.I.HexToWorld(hexPos);
                _objects.Add(o);

                var mc = o.GetComponent<MapObjectController>();
                mc.Position = hexPos;

                var mo = Admin.I.Config.GetMapObjectByName(_selectedObstucle);
                mc.Object = mo;
                mc.Init();

                if (cellData == null)
                {
                    cellData = new CellData();
                }

                // The anchor cell records the object id and becomes impassable. OnGetMap later
                // rebuilds instances only from cells that carry an ObjectId.
                cellData.ObjectId = mc.Object.Name;
                cellData.Passability = -1;

                // Every other hex the object covers is also marked impassable. Hexes off the map,
                // cells GetCell does not return and the anchor itself are skipped.
                var hexes = mc.Object.GetObjectHexes(hexPos);
                foreach (var cmo in hexes.Where(oHex => MapStatic.IsHexValid(oHex))
                    .Select(oHex => Map.GetCell(oHex))
                    .Where(cmo => cmo != null && (cmo.Hex.X != mc.Position.X || cmo.Hex.Y != mc.Position.Y)))
                {
                    cmo.Passability = -1;
                }
                
                // The object tool is cleared and its preview destroyed after each placement, so
                // placing another object needs the button again.
                CancelSetup();
                UpdateMapPass();
            }
            else if (_selectPass != -999)
            {
                // Unlike the object tool, this tool stays selected, so several cells can be
                // painted in turn.
                switch (_selectPass)
                {
                    // Marker codes only append positions, so clicking a hex twice adds it twice.
                    case -5:
                        Map.DefaultLeftPositions.Add(hexPos);
                        break;
                    case -6:
                        Map.DefaultRightPositions.Add(hexPos);
                        break;
                    case -7:
                        if (Map.MapTokenPositions == null)
                        {
                            Map.MapTokenPositions = new List<Hex>();
                        }
                        Map.MapTokenPositions.Add(hexPos);
                        break;
                    case -8:
                        if (Map.RandomMapObjectsPositions == null)
                        {
                            Map.RandomMapObjectsPositions = new List<Hex>();
                        }
                        Map.RandomMapObjectsPositions.Add(hexPos);
                        break;
                    // Any other code becomes the cell's Passability and also removes the first
                    // marker at this hex from each position list. For example, code 0 on a hex
                    // that holds a left default position makes the cell passable and drops that
                    // position.
                    default:
                        cellData.Passability = _selectPass;
                        var l = Map.DefaultLeftPositions.FirstOrDefault(x => x.X == hexPos.X && x.Y == hexPos.Y);
                        if (l != null)
                        {
                            Map.DefaultLeftPositions.Remove(l);
                        }
                        var r = Map.DefaultRightPositions.FirstOrDefault(x => x.X == hexPos.X && x.Y == hexPos.Y);
                        if (r != null)
                        {
                            Map.DefaultRightPositions.Remove(r);
                        }
                        if (Map.MapTokenPositions != null)
                        {
                            var t = Map.MapTokenPositions.FirstOrDefault(x => x.X == hexPos.X && x.Y == hexPos.Y);
                            if (t != null)
                            {
                                Map.MapTokenPositions.Remove(t);
                            }
                        }
                        if (Map.RandomMapObjectsPositions != null)
                        {
                            var t = Map.RandomMapObjectsPositions.FirstOrDefault(x => x.X == hexPos.X && x.Y == hexPos.Y);
                            if (t != null)
                            {
                                Map.RandomMapObjectsPositions.Remove(t);
                            }
                        }
                        break;

                }

                UpdateMapPass();
            }
        }

        /// <summary>
        /// Replaces the editor state with the loaded map: it fills the UI fields, destroys the old
        /// instances, adopts mapData itself as Map and trims duplicate positions.
        /// </summary>
        internal void OnGetMap(MapStatic mapData)
        {
            MapName.text = mapData.Name;
            Skirmish.isOn = mapData.Skirmish;
            BackgroundName.text = mapData.MapBackground;
            BorderName.text = mapData.MapBorderName;

            for (var i = 0; i < _objects.Count; i++)
            {
                Destroy(_objects[i]);
            }

            _objects.Clear();

            Map = mapData;
            ClearDefList();
            foreach (var cellData in Map.Cells)
            {
                if (string.IsNullOrEmpty(cellData.ObjectId))
                {
                    continue;
                }

                // Ids that start with '*' are cleared and get no instance.
                if (cellData.ObjectId[0] == '*')
                {
                    cellData.ObjectId = string.Empty;
                    continue;
                }

                var id = cellData.ObjectId;
                var mo = Admin.I.Config.GetMapObjectByName(id);

                // Ids missing from the config are cleared too, so the map keeps only ids the
                // editor can draw.
                if (mo == null)
                {
                    cellData.ObjectId = string.Empty;
                    continue;
                }

                var o = Instantiate(MapObjectPrefab);
                _objects.Add(o);
                o.transform.SetParent(ObjectsRoot);
                o.transform.localPosition = Admin.I.HexToWorld(cellData.Hex);
                var mc = o.GetComponent<MapObjectController>();
                mc.Object = mo;
                mc.Position = cellData.Hex;
                mc.Init();

            }

            // Markers and images are drawn after Map has been replaced, so they read the loaded
            // data.
            UpdateMapPass();
            InitBorderImages();
            InitMapImages();
        }

        /// <summary>
        /// Fills 24 border slots with names suffixed "_01" to "_24"; for example, i = 0 gives
        /// "_01". A sprite named after the background is preferred, and the border name is the
        /// fallback.
        /// </summary>
        public void InitBorderImages()
        {
            for (var i = 0; i < 24; i++)
            {
                var spriteName = Map.MapBackground + "_" + (i + 1).ToString().PadLeft(2, '0');
                var borderName = Map.MapBorderName + "_" + (i + 1).ToString().PadLeft(2, '0');

                var borderSprite = Resources.Load<Sprite>("maps/" + spriteName);
                if (borderSprite != null)
                {
                    MapBorderImages[i].sprite = borderSprite;
                }
                else
                {
                    MapBorderImages[i].sprite = Resources.Load<Sprite>("maps/" + borderName);
                }
                // The mask is looked up by the border name even when the background sprite was
                // used. When the mask is found, the renderer switches to WaterFlowMaterial with
                // the mask bound to "_Mask".
                var backMask = Resources.Load<Texture>("maps/" + borderName + "_mask");
                if (backMask != null)
                {                    
                    MapBorderImages[i].material = WaterFlowMaterial;
                    MapBorderImages[i].material.SetTexture("_Mask", backMask);
                }
            }
        }

        /// <summary>
        /// Loads 6 background tiles named &lt;background&gt;_map_01 to _map_06, each with an
        /// optional mask handled the same way.
        /// </summary>
        public void InitMapImages()
        {
            for (var i = 0; i < 6; i++)
            {
                var spriteName = Map.MapBackground + "_map_" + (i + 1).ToString().PadLeft(2, '0');

                MapBackImages[i].sprite = Resources.Load<Sprite>("maps/" + spriteName);
                var backMask = Resources.Load<Texture>("maps/" + spriteName + "_mask");
                if (backMask != null)
                {                    
                    MapBackImages[i].material = WaterFlowMaterial;
                    MapBackImages[i].material.SetTexture("_Mask", backMask);
                }
            }
        }

        public void UpdateMapBacks()
        {
            for (var i = 0; i < 12; i++)
            {
                // Pads by hand to two digits: i = 8 gives "09" and i = 9 gives "10".
                var numberString = (i + 1) >= 10 ? (i + 1).ToString() : "0" + (i + 1);
                MapBacks[i].sprite = Resources.Load<Sprite>("maps/" + Map.MapBackground + "_map_" + numberString);
                var backMask = Resources.Load<Texture>("maps/" + Map.MapBackground + "_map_" + numberString + "_mask");
                if (backMask != null)
                {                    
                    MapBacks[i].material = WaterFlowMaterial;
                    MapBacks[i].material.SetTexture("_Mask", backMask);
                }
            }
        }

        /// <summary>
        /// These code setters do not clear _selectedObstucle or the preview, so an object tool that
        /// is still selected keeps priority on the next click.
        /// </summary>
        public void OnLeftDefaultPosClick()
        {
            _selectPass = -5;
        }

        public void OnTokenPosClick()
        {
            _selectPass = -7;
        }

        public void OnRandomCoverPlaceClick()
        {
            _selectPass = -8;
        }

        public void OnRightDefaultPosClick()
        {
            _selectPass = -6;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _isDragged = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _isDragged = false;
        }
    }
}
