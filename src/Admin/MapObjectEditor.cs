/*
 * Admin tool for editing map objects on a hex grid: it lists configured objects as buttons, loads
 * one into a preview and settings form, lets the user mark block and shadow hexes with the mouse,
 * and emits the edited object over the map editor socket. Choosing a button or finishing the name
 * field runs OnObjectNameEditFinish, which sets SelectedObject. Update and UpdateBlockAndShadows
 * then read and redraw that object's two hex lists. OnSaveObjectSettingsButtonClick copies the
 * form back into the object before sending it. Init must run first so the type dropdown holds the
 * enum names that loading and saving match and parse.
 */
namespace Assets.Admin {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Logic.JSONObject;
	using Logic.LogicBushido.Map;
	using Scripts;
	using Scripts.Controllers;
	using Logic.LogicBushido.Tools;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using Object = UnityEngine.Object;

	public class MapObjectEditor : MonoBehaviour {
		public GameObject WorkLayer;
		public Camera UiCam;
		public string ObjPath = "MapObjects/";

		public Transform ObjectsButtonsRoot;
		public GameObject ObjectButtonPrefab;
		public Transform CursorHexTransform;

		public MapObject SelectedObject;
		private MapObjectController _selectedMapObjController;

		public InputField ObjectNameText;
		public InputField ObjectDiceCountText;
		public Toggle ObjectIsAnimated;
		public Toggle ObjectIsWall;
		public Toggle ObjectUseMini;
		public Dropdown MapObjectTypeDropdown;

		public GameObject BlockCursorPrefab;
		public GameObject ShadowCursorPrefab;

		public GameObject MapObjectPrefab;
		public Transform FloorRoot;

		/// <summary>
		/// Last hex under the mouse. It is null until the first Update and lets Update skip moving
		/// the cursor while the mouse stays on one hex.
		/// </summary>
		private Hex _prevHex;
		/// <summary>
		/// Instances this editor creates and destroys itself; each list is emptied before it is
		/// rebuilt.
		/// </summary>
		private readonly List<GameObject> _buttons = new List<GameObject>();
		private readonly List<GameObject> _blockZones = new List<GameObject>();
		private readonly List<GameObject> _shadowZones = new List<GameObject>();

		/// <summary>
		/// Options come from Enum.GetNames, so each entry's text is exactly an enum name, which the
		/// load and save steps rely on.
		/// </summary>
		public void Init() {
			MapObjectTypeDropdown.ClearOptions();
			var optionsList = new List<Dropdown.OptionData>();
			foreach (var name in Enum.GetNames(typeof(MapObject.MapObjectType))) {
				optionsList.Add(new Dropdown.OptionData(name));
			}
			MapObjectTypeDropdown.AddOptions(optionsList);

			UpdateObjectsList();

			MapObjectPrefab.transform.localPosition = Admin.I.HexToWorld(new Hex(0, 0), 0);
			// Keeps x and y from hex (0, 0) but forces z to -1.
			MapObjectPrefab.transform.localPosition = new Vector3(MapObjectPrefab.transform.localPosition.x, MapObjectPrefab.transform.localPosition.y, -1);
		}

		public void OnChangeMapObjectType() {
			Debug.LogError(MapObjectTypeDropdown.value);
		}

		/// <summary>
		/// Each button is named after its config key; OnObjectButtonClick later reads that name
		/// back to load the object.
		/// </summary>
		public void UpdateObjectsList() {
			foreach (GameObject go in _buttons) {
				Destroy(go);
			}
			_buttons.Clear();

			foreach (var item in Admin.I.Config.MapObjects) {
				var ObjButton = Instantiate(ObjectButtonPrefab);
				ObjButton.name = item.Key;
				ObjButton.transform.SetParent(ObjectsButtonsRoot);
				_buttons.Add(ObjButton);

				var btn = ObjButton.GetComponent<MapObjectEditorButtonHelper>();
				btn.Init(item.Value);

				var ButtonComponent = ObjButton.GetComponent<Button>();
				ButtonComponent.onClick.AddListener(OnObjectButtonClick);
			}

			RectTransform trans =  ObjectsButtonsRoot.GetComponent<RectTransform>();
			// Content height is 100 units per button, so 7 objects give 700.
			trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100 * _buttons.Count);
		}

		public void OnEnable() {
			WorkLayer.SetActive(true);
		}
		public void OnDisable() {
			WorkLayer.SetActive(false);
		}

		public void Update() {
			var mousePoss = Input.mousePosition;
			var hex = Admin.I.WorldToHex(mousePoss);

			bool isRmb = Input.GetMouseButtonDown(1);
			bool isLmb = Input.GetMouseButtonDown(0);

			// Right click removes the hex under the mouse from both BlockZone and ShadowHexes
			// where present. Left click with LeftControl adds it to BlockZone and with LeftShift
			// to ShadowHexes, only when absent, so clicks here never add duplicate coordinates.
			// Nothing happens while no object is selected.
			if (isLmb || isRmb) {
				if (SelectedObject != null) {
					var hexForUse = new Hex(hex.X, hex.Y);

					// Hexes are matched by X and Y values, not by reference.
					var existsBlockHex = SelectedObject.BlockZone.FirstOrDefault(x => x.X == hexForUse.X && x.Y == hexForUse.Y);
					if (existsBlockHex != null) {
						if (isRmb) {
							SelectedObject.BlockZone.Remove(existsBlockHex);
						}
					}
					if (existsBlockHex == null) {
						if (isLmb && Input.GetKey(KeyCode.LeftControl)) {
							SelectedObject.BlockZone.Add(hexForUse);
						}
					}

					var existsShadowHex = SelectedObject.ShadowHexes.FirstOrDefault(x => x.X == hexForUse.X && x.Y == hexForUse.Y);
					if (existsShadowHex != null) {
						if (isRmb) {
							SelectedObject.ShadowHexes.Remove(existsShadowHex);
						}
					}
					if (existsShadowHex == null) {
						if (isLmb && Input.GetKey(KeyCode.LeftShift)) {
							SelectedObject.ShadowHexes.Add(hexForUse);
						}
					}

					UpdateBlockAndShadows();
					UpdateCursos();
				}
			}

			// The cursor is repositioned only when the hovered hex changes.
			if (_prevHex != null && _prevHex.X == hex.X && _prevHex.Y == hex.Y) {
				return;				
			}
			
			_prevHex = hex;
			CursorHexTransform.localPosition = Admin.I.HexToWorld(hex, -1);
		}

		/// <summary>
		/// Removes the first child under the cursor transform, if there is one.
		/// </summary>
		private void UpdateCursos() {
			if (CursorHexTransform.childCount > 0) {
				Destroy(CursorHexTransform.GetChild(0).gameObject);
			}
		}

		/// <summary>
		/// Destroys all old markers first, so a null selection leaves none, then places one marker
		/// per hex at height 0 under FloorRoot.
		/// </summary>
		public void UpdateBlockAndShadows() {
			foreach (var item in _blockZones) {
				Destroy(item);
			}
			_blockZones.Clear();

			foreach (var item in _shadowZones) {
				Destroy(item);
			}
			_shadowZones.Clear();


			if(SelectedObject == null)
				return;

			foreach (var item in SelectedObject.BlockZone) {
				var zeroHex = new Hex(item.X, item.Y);
				var block = Instantiate(BlockCursorPrefab);
				block.transform.SetParent(FloorRoot);
				block.transform.localPosition = Admin.I.HexToWorld(zeroHex, 0);
				_blockZones.Add(block);
			}

			foreach (var item in SelectedObject.ShadowHexes) {
				var shadowZeroHex = new Hex(item.X, item.Y);
				var shadow = Instantiate(ShadowCursorPrefab);
				shadow.transform.SetParent(FloorRoot);
				shadow.transform.localPosition = Admin.I.HexToWorld(shadowZeroHex, 0);
				_shadowZones.Add(shadow);
			}
			
		}

		public void OnSaveObjectSettingsButtonClick() {
			if (SelectedObject == null)
				return;
			SelectedObject.Name = ObjectNameText.text;
			// Convert.ToInt32 throws on non-numeric text; the later fields are then not updated
			// and nothing is emitted.
			SelectedObject.DiceDown = Convert.ToInt32(ObjectDiceCountText.text);
			SelectedObject.IsAnimated = ObjectIsAnimated.isOn;
			SelectedObject.IsWall = ObjectIsWall.isOn;
			SelectedObject.UseMiniHide = ObjectUseMini.isOn;
			SelectedObject.Type = (MapObject.MapObjectType)Enum.Parse(typeof(MapObject.MapObjectType), MapObjectTypeDropdown.options[MapObjectTypeDropdown.value].text);

			Admin.I.MapEditorSocket.Emit("SaveObject", new JSONObject(Utils.ToJson(SelectedObject)));
		}

		public void OnObjectNameEditFinish() {
			// An unknown name creates a fresh MapObject with default form values, one block hex at
			// (0, 0) and type Common. It is not added to Config here.
			SelectedObject = Admin.I.Config.GetMapObjectByName(ObjectNameText.text);

			if (SelectedObject == null) {
				SelectedObject = new MapObject();
				ObjectDiceCountText.text = "1";
				ObjectIsAnimated.isOn = false;
				ObjectIsWall.isOn = false;
				ObjectUseMini.isOn = false;
				SelectedObject.BlockZone.Add(new Hex(0, 0));
				SelectedObject.Name = ObjectNameText.text;
				var idWithType = MapObjectTypeDropdown.options.IndexOf(MapObjectTypeDropdown.options.First(x => x.text == Enum.GetName(typeof(MapObject.MapObjectType), MapObject.MapObjectType.Common)));
				MapObjectTypeDropdown.value = idWithType;
			}
			else {
				ObjectDiceCountText.text = SelectedObject.DiceDown.ToString();
				ObjectIsAnimated.isOn = SelectedObject.IsAnimated;
				ObjectIsWall.isOn = SelectedObject.IsWall;
				ObjectUseMini.isOn = SelectedObject.UseMiniHide;
				var idWithType = MapObjectTypeDropdown.options.IndexOf(MapObjectTypeDropdown.options.First(x => x.text.Equals(Enum.GetName(typeof(MapObject.MapObjectType), SelectedObject.Type))));
				MapObjectTypeDropdown.value = idWithType;
			}

			var obj = BushidoAssetManager.Instance.GetSprite(ObjectNameText.text);
			var moController = MapObjectPrefab.GetComponent<MapObjectController>();

			// Without a sprite, the preview image is cleared and the method returns before binding
			// the controller or redrawing markers.
			if (obj == null) {
				moController.MainImage.sprite = null;
				Debug.Log(string.Format("Sprite with name \"{0}\" not exists in Resources/{1}", ObjectNameText.text, ObjPath));
				return;
			}

			moController.Object = SelectedObject;
			moController.Init();

			MapObjectPrefab.transform.localPosition = new Vector3(MapObjectPrefab.transform.localPosition.x, MapObjectPrefab.transform.localPosition.y, -1);

			UpdateBlockAndShadows();
		}

		public void OnObjectButtonClick() {
			// Depends on the clicked button's name being the config key set in UpdateObjectsList.
			ObjectNameText.text = EventSystem.current.currentSelectedGameObject.name;
			OnObjectNameEditFinish();
		}
	}
}
