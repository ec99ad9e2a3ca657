/*
 * Draws the hex battle map and everything layered on it. It loads the border and background
 * sprites for the live or replayed map, places map objects, tokens and room-ability markers, and
 * draws overlays for the selected unit: reachable hexes with control-zone outlines, attack and
 * shot targets, path arrows, trace lines and dice labels. Clicks reach HexFirstClick, which
 * chooses a path preview, a shot preview or a melee preview from GameState rules, and
 * HideAllServiceInfo removes those overlays at every new round. Each kind of overlay lives in its
 * own GameObject list that a matching Hide or Remove method destroys and clears. Keyboard panning
 * and zooming run in LateUpdate, and the camera is clamped to a fixed board rectangle.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Logic.LogicBushido.PathTools;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AudioType = Assets.Scripts.Controllers.UI.AudioType;

namespace Assets.Scripts.Controllers
{
	/// <summary>
	/// The IDragHandler callback does nothing here; the camera pans through OnDragVector, which
	/// LateUpdate calls from keyboard input.
	/// </summary>
	public class MapViewController : ViewController, IDragHandler
	{
		/// <summary>
		/// Info labels cloned by ShowShootObjectInfo. HideShootInfo destroys them and clears the
		/// list.
		/// </summary>
		private List<GameObject> _blockGOs = new List<GameObject>();
		private Unit _selectedUnit;
		/// <summary>
		/// Zoom step multiplier: ZoomMap subtracts zoom * ZoomSpeed from the camera's orthographic
		/// size.
		/// </summary>
		public float ZoomSpeed = 150f;
		/// <summary>
		/// Upper bound on orthographic size, which is the most zoomed-out view. Start overwrites
		/// the inspector value.
		/// </summary>
		public float MaxZoom = 1.5f;
		/// <summary>
		/// Lower bound on orthographic size. Start replaces it with 400.
		/// </summary>
		public float MinZoom = 0.8f;
		private RoomAbilityHelper _roomAbilityHelper = new RoomAbilityHelper();
		/// <summary>
		/// Controllers for placed map objects. InstantiateMapObject adds to this list, and
		/// ClearGameObjects destroys its entries and empties it. Shadow-zone checks and dice info
		/// also scan it.
		/// </summary>
		public List<MapObjectController> Objects;
		/// <summary>
		/// Live token controllers. InitMapToken removes any token already on a hex before adding,
		/// so each hex holds at most one entry.
		/// </summary>
		public List<MapTokenController> MapTokens;
		public GameObject HexSmokePrefab;
		public GameObject BoilerPrefab;
		public GameObject MoveAreaPrefab;
		public GameObject EndMoveAreaPrefab;
		public GameObject HightLightPrefab;
		public GameObject EndMoveControlZonePrefab;
		public GameObject ControlAreaPrefab;
		public GameObject AttackAreaPrefab;
		public GameObject ShootAttackAreaPrefab;
		public GameObject BlockAreaPrefab;
		public GameObject ArrowGO;
		public GameObject SmokePrefab;
		public GameObject SmokePrefabArena;
		public Transform MoveAreaRoot;
		public Transform HLRoot;
		public Material WaterFlowMaterial;
		public GameObject MapObjectPrefab;
		public GameObject MapTokenPrefab;
		public GameObject PathHexPrefab;
		public Transform PathRoot;
		/// <summary>
		/// Arrow sprites of the current path preview. Start creates the list, and HidePath destroys
		/// and clears it.
		/// </summary>
		private List<GameObject> _pathObjects;
		public LineRenderer TraceLineRenderer;
		public GameObject ShootInfo;
		public GameObject EnemyShootInfo;
		public GameObject ShootBlockInfo;
		public GameObject ShootObjectInfo;
		public Text ShootLabel;
		/// <summary>
		/// The last from/to pair drawn by FindPathAndShow. A repeated request for the same pair is
		/// skipped while its path is shown.
		/// </summary>
		private Hex _prevTo = new Hex();
		private Hex _prevFrom = new Hex();
		[SerializeField]
		private TimeLineHightLightController TimeLineHighLightController;
		/// <summary>
		/// Attack and control-area markers, zone outline pieces and shoot-target markers.
		/// HideAvalibleMove destroys all of them together.
		/// </summary>
		private readonly List<GameObject> _avaliableMoveObjects = new List<GameObject>();
		/// <summary>
		/// Kept apart from the move overlay so RemoveTargetHexes clears only the markers placed by
		/// SetTargetHex.
		/// </summary>
		private readonly List<GameObject> _targetHexes = new List<GameObject>();
		/// <summary>
		/// Block-area markers drawn on a shot line by UpdateDiceDiscountInfo.
		/// </summary>
		private readonly List<GameObject> _blockCells = new List<GameObject>();
		/// <summary>
		/// Dice count labels cloned from ShootInfo or EnemyShootInfo by ShowShootInfo.
		/// </summary>
		private readonly List<GameObject> _diceInfos = new List<GameObject>();
		/// <summary>
		/// Keyed by the first number in a sprite name. Each sprite is added twice in a row, paired
		/// once with the second name part and once with the third. An odd index in a list therefore
		/// marks the third-part entry, which DrawAvailableZoneOnHex rotates by 180 degrees.
		/// </summary>
		private Dictionary<int, List<KeyValuePair<string, Sprite>>> _zoneAreaSpritesByDirection = new Dictionary<int, List<KeyValuePair<string, Sprite>>>();
		public Sprite[] Arrows;
		public Sprite[] ArrowsEnd;
		/// <summary>
		/// Lookup table: direction to the previous path hex, then direction to the next path hex,
		/// gives a turn sprite and whether to mirror it around Y. MakePathArrows fills it.
		/// </summary>
		private Dictionary<int, Dictionary<int, Pair<Sprite, bool>>> _arrowMap;
		/// <summary>
		/// Room ability views keyed by ability Id. A null value records an ability that is known
		/// but not shown, so it is not instantiated again.
		/// </summary>
		private Dictionary<string, GameObject> _roomAbilityViews = new Dictionary<string, GameObject>();
		/// <summary>
		/// Units per frame for keyboard panning. It is divided by 10 to give a keyboard zoom step.
		/// </summary>
		private float _scrollSpeed = 7f;

		/// <summary>
		/// Moves the timeline highlight above a unit. The y is raised by 75 and z is reduced by
		/// 1300, the same offsets ShowShootInfo uses. The shared shot-block label is hidden first.
		/// </summary>
		public void HighLightUnit(string UniqId)
		{
			ShootBlockInfo.SetActive(value: false);
			Vector3 position = HexToWorld(GameState.Instance.DynamycMap.GetUnitHex(UniqId));
			position.y += 75f;
			position.z -= 1300f;
			TimeLineHighLightController.Show(position);
		}

		/// <summary>
		/// Expects sprite names made of three underscore-separated integers; any other name is
		/// skipped. For example, a sprite named 2_12_45 is stored under key 2 twice, as ("12",
		/// sprite) and then ("45", sprite).
		/// </summary>
		private void InitZoneAreaSpritesByDirections(Sprite[] zoneAreaSprites)
		{
			try
			{
				for (int i = 0; i < zoneAreaSprites.Length; i++)
				{
					string name = zoneAreaSprites[i].name;
					Debug.Log(name);
					string[] array = name.Split('_');
					if (array.Length != 3)
					{
						continue;
					}
					// All three parts must parse as integers, but only the first is used as a
					// number. The other two stay strings so that a direction run can be matched
					// against them as a substring.
					if (int.TryParse(array[0], out int result) && int.TryParse(array[1], out int _) && int.TryParse(array[2], out int _))
					{
						if (!_zoneAreaSpritesByDirection.ContainsKey(result))
						{
							_zoneAreaSpritesByDirection.Add(result, new List<KeyValuePair<string, Sprite>>());
						}
						_zoneAreaSpritesByDirection[result].Add(new KeyValuePair<string, Sprite>(array[1], zoneAreaSprites[i]));
						_zoneAreaSpritesByDirection[result].Add(new KeyValuePair<string, Sprite>(array[2], zoneAreaSprites[i]));
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		private Sprite GetZoneAreaSpriteForDirections(List<int> directions)
		{
			return null;
		}

		public static MapViewController I
		{
			get;
			private set;
		}

		private void Start()
		{
			try
			{
				I = this;
				Sprite[] sprites = Resources.LoadAll<Sprite>("ui/hud");
				InitZoneAreaSpritesByDirections(sprites);
				_pathObjects = new List<GameObject>();
				// OnDestroy removes this subscription. Each new round clears every overlay through
				// HideAllServiceInfo.
				GameEventHolder.Instance.OnNewRoundStart += NewRoundStart;
				// The inspector zoom limits are replaced here, and MaxZoom follows the screen. A
				// screen 1080 pixels tall gives 1080 / 2 + 400 = 940.
				MinZoom = 400f;
				MaxZoom = Screen.height / 2 + 400;
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		private void OnDestroy()
		{
			GameEventHolder.Instance.OnNewRoundStart -= NewRoundStart;
		}

		private void NewRoundStart()
		{
			HideAllServiceInfo();
		}

		/// <summary>
		/// Removes the path, trace line, shot info, unit confirmations, the click selection and
		/// target markers, but not the move overlay in _avaliableMoveObjects. If a helper without
		/// its own try throws, the steps after it are skipped and the outer catch logs the
		/// exception.
		/// </summary>
		public void HideAllServiceInfo()
		{
			try
			{
				Debug.Log("Hide service info");
				HidePath();
				HideTraceLine();
				HideShootInfo();
				DeselectUnitConfirmation();
				DeselectClick();
				RemoveTargetHexes();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Affects only objects flagged UseMiniHide. When hiding, the main image fades to 0 and the
		/// mini image is switched on and fades to 1 over 2 seconds. When showing, the main image
		/// fades back in and the mini image is switched off straight away.
		/// </summary>
		public void ToogleBigObjects()
		{
			foreach (MapObjectController @object in Objects)
			{
				if (@object.Object.UseMiniHide)
				{
					@object.isHided = Game.I.Settings.HideBigObjects;
					ShortcutExtensions43.DOFade(@object.MainImage, (!Game.I.Settings.HideBigObjects) ? 1 : 0, 2f);
					@object.MinImage.gameObject.SetActive((Game.I.Settings.HideBigObjects ? true : false));
					ShortcutExtensions43.DOFade(@object.MinImage, (!Game.I.Settings.HideBigObjects) ? 0 : 1, 2f);
				}
			}
		}

		public void InitMap()
		{
			try
			{
				// Old object controllers are destroyed before the new map is read, so objects from
				// two maps never mix.
				ClearGameObjects();
				InitBorderImages();
				InitMapImages();
				GameAudioSourceController gameAudioSourceController = base.gameObject.AddComponent<GameAudioSourceController>();
				// The ambient loop is chosen by map name: names starting with "m04" use ambient_2
				// and all others use ambient_1.
				if (GameState.Instance.CurrentRoom.GetMap().CurrentMap.Name.StartsWith("m04"))
				{
					gameAudioSourceController.Init("ambient_2", AudioType.EffectLoop).Play();
				}
				else
				{
					gameAudioSourceController.Init("ambient_1", AudioType.EffectLoop).Play();
				}
				GameAudioSourceController gameAudioSourceController2 = base.gameObject.AddComponent<GameAudioSourceController>();
				// One background controller holds four fight tracks and starts a random one.
				gameAudioSourceController2.Init("fight_music1", AudioType.BackGroundLoopNoChangeVolume);
				gameAudioSourceController2.AddSound("fight_music2");
				gameAudioSourceController2.AddSound("fight_music3");
				gameAudioSourceController2.AddSound("fight_music4");
				gameAudioSourceController2.PlayRandom();
				// Objects are placed before the cursor-behind check so that check sees them. The
				// arrow table is built last, for FindPathAndShow.
				SetupObjects();
				ChechkObjectsForHideShow();
				MakePathArrows();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Builds a replay from the stored map id and the replay's own cell list instead of the
		/// live room. It uses one ambient track and two fight tracks, and does not build the arrow
		/// table.
		/// </summary>
		public void InitReplayMap(ReplayMapData map)
		{
			try
			{
				ClearGameObjects();
				InitBorderImages(Game.I.Maps.Maps[map.MapDataId]);
				InitMapImages(Game.I.Maps.Maps[map.MapDataId]);
				GameAudioSourceController gameAudioSourceController = base.gameObject.AddComponent<GameAudioSourceController>();
				gameAudioSourceController.Init("ambient_1", AudioType.EffectLoop).Play();
				GameAudioSourceController gameAudioSourceController2 = base.gameObject.AddComponent<GameAudioSourceController>();
				gameAudioSourceController2.Init("fight_music1", AudioType.BackGroundLoopNoChangeVolume);
				gameAudioSourceController2.AddSound("fight_music2");
				gameAudioSourceController2.PlayRandom();
				SetupObjects(map.Cells);
				ChechkObjectsForHideShow();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Uses the current room's map. The overload below does the loading.
		/// </summary>
		public void InitBorderImages()
		{
			try
			{
				InitBorderImages(GameState.Instance.CurrentRoom.GetMap().CurrentMap);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Fills 24 border tiles with suffixes 01 to 24; PadLeft turns i = 0 into "01". An unsized
		/// "maps/" sprite named after the background is preferred, and the size-specific folder
		/// with the border name is the fallback.
		/// </summary>
		public void InitBorderImages(MapStatic map)
		{
			try
			{
				for (int i = 0; i < 24; i++)
				{
					string str = map.MapBorderName + "_" + (i + 1).ToString().PadLeft(2, '0');
					string str2 = map.MapBackground + "_" + (i + 1).ToString().PadLeft(2, '0');
					Sprite sprite = Resources.Load<Sprite>("maps/" + str2);
					MapBorderImages[i].sprite = ((sprite != null) ? sprite : Resources.Load<Sprite>(string.Format("maps{0}/{1}", TextureSizeConfigure.Instance.GetTextureSize(), str)));
					// The mask is always looked up under the border name in the size-specific
					// folder. A tile with a mask gets WaterFlowMaterial with that texture as
					// _Mask.
					Texture texture = Resources.Load<Texture>(string.Format("maps{0}/{1}{2}", TextureSizeConfigure.Instance.GetTextureSize(), str, "_mask"));
					if (texture != null)
					{
						MapBorderImages[i].material = WaterFlowMaterial;
						MapBorderImages[i].material.SetTexture("_Mask", texture);
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void InitMapImages()
		{
			try
			{
				InitMapImages(GameState.Instance.CurrentRoom.GetMap().CurrentMap);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Fills the six background tiles, named &lt;background&gt;_map_01 to _map_06, from the
		/// size-specific folder. A tile with a matching _mask texture gets the water material.
		/// </summary>
		public void InitMapImages(MapStatic map)
		{
			try
			{
				for (int i = 0; i < 6; i++)
				{
					string str = map.MapBackground + "_map_" + (i + 1).ToString().PadLeft(2, '0');
					MapBackImages[i].sprite = Resources.Load<Sprite>(string.Format("maps{0}/{1}", TextureSizeConfigure.Instance.GetTextureSize(), str));
					Texture texture = Resources.Load<Texture>(string.Format("maps{0}/{1}{2}", TextureSizeConfigure.Instance.GetTextureSize(), str, "_mask"));
					if (texture != null)
					{
						MapBackImages[i].material = WaterFlowMaterial;
						MapBackImages[i].material.SetTexture("_Mask", texture);
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Tells every object whether the hex under the mouse lies in its shadow zone. LateUpdate
		/// calls this each frame while a game or replay runs.
		/// </summary>
		private void ChechkObjectsForHideShow()
		{
			try
			{
				if (Map != null)
				{
					Vector3 mousePosition = Input.mousePosition;
					Hex hex = WorldToHex(mousePosition);
					for (int i = 0; i < Objects.Count; i++)
					{
						if (Objects[i].IsInShadowZone(hex))
						{
							Objects[i].SetCursorBehind(isCursorBehind: true);
						}
						else
						{
							Objects[i].SetCursorBehind(isCursorBehind: false);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Flags objects that hide a friendly unit in their shadow zone. Enemy units are ignored.
		/// </summary>
		public void CheckUnitBehindObjects()
		{
			try
			{
				if (Map != null)
				{
					for (int i = 0; i < Objects.Count; i++)
					{
						if (IsMyUnitBehindObject(Objects[i]))
						{
							Objects[i].SetUnitBehind(isUnitBehind: true);
						}
						else
						{
							Objects[i].SetUnitBehind(isUnitBehind: false);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void HideAvalibleMove()
		{
			try
			{
				foreach (GameObject avaliableMoveObject in _avaliableMoveObjects)
				{
					UnityEngine.Object.Destroy(avaliableMoveObject);
				}
				_avaliableMoveObjects.Clear();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Hides or shows everything under MoveAreaRoot without destroying it. That includes move
		/// markers, target hexes, block markers and smoke.
		/// </summary>
		public void HideMoveArea(bool hide)
		{
			MoveAreaRoot.gameObject.SetActive(!hide);
		}

		/// <summary>
		/// Uses the room's stored move hexes without recalculating them.
		/// </summary>
		public void ShowSelectedUnitAvailableMove()
		{
			try
			{
				List<Hex> avHexes = GameState.Instance.CurrentRoom.GetAvailableMoveHexesNoCalculate();
				ShowSelectedUnitAvailableMove(avHexes);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// A null list leaves the current overlay untouched. Otherwise the overlay is rebuilt only
		/// for a friendly selected unit.
		/// </summary>
		public void ShowSelectedUnitAvailableMove(List<Hex> avHexes)
		{
			if (avHexes == null)
			{
				return;
			}
			try
			{
				// The old overlay is cleared before UpdateRangeMapInfo adds shoot markers to the
				// same list, so the new shoot markers survive this redraw.
				HideAvalibleMove();
				UpdateRangeMapInfo();
				if (!(SelectedUnit == null) && !SelectedUnit.IsEnemy)
				{
					List<string> possibleTarget = SelectedUnit.Data.GetPossibleTarget();
					MapData map = GameState.Instance.CurrentRoom.GetMap();
					List<Hex> endHexes = GameState.Instance.CurrentRoom.GetEndHexes();
					// Collects the hexes of the reachable region, starting with the unit's own
					// hex. The outline pass below draws borders around this set.
					List<Hex> list = new List<Hex>();
					list.Add(SelectedUnit.CurrentHex);
					foreach (Hex avHex in avHexes)
					{
						GameObject gameObject = null;
						CellData cell = map.GetCellByHex(avHex);
						string UnitId = string.Empty;
						bool flag = map.IsUnitOnHex(avHex);
						if (flag)
						{
							UnitId = map.GetUnitOnHex(avHex).UniqId;
						}
						// An enemy that is also in the unit's possible-target list gets an attack
						// marker and joins the region.
						if (flag && ViewController._units[UnitId].IsEnemy && possibleTarget.Any((string x) => x.Equals(UnitId)))
						{
							gameObject = UnityEngine.Object.Instantiate(AttackAreaPrefab);
							list.Add(avHex);
						}
						else
						{
							// True when a hex holds a unit that is an enemy of the selected unit.
							bool func(Hex x)
							{
								return map.IsUnitOnHex(x) && map.GetUnitOnHex(x).IsEnemy(SelectedUnit.Data);
							}
							// A fully passable hex with no enemy next to it joins the region
							// without a marker.
							if (cell.IsFullPassability && !cell.GetNeighboursHexs().Any(func))
							{
								list.Add(avHex);
								continue;
							}
							// A hex that is not fully passable and holds no unit is left out of
							// the region.
							if (!cell.IsFullPassability && !flag)
							{
								continue;
							}
							// What remains are passable hexes next to an enemy, or occupied hexes
							// that are not targets. They join the region with a control marker, or
							// an end-move control marker if the hex is one of the room's end
							// hexes.
							list.Add(avHex);
							if (endHexes != null)
							{
								gameObject = (endHexes.Any((Hex x) => x == cell.Hex) ? UnityEngine.Object.Instantiate(EndMoveControlZonePrefab) : UnityEngine.Object.Instantiate(ControlAreaPrefab));
							}
							else
							{
								return;
							}
						}
						gameObject.transform.SetParent(MoveAreaRoot);
						gameObject.transform.localPosition = HexToWorld(avHex);
						_avaliableMoveObjects.Add(gameObject);
					}
					// Outline pass. For each region hex, the indices 0 to 5 of neighbours outside
					// the region are joined into a string; for example, neighbours 0, 1 and 4
					// outside give "014". That string is split into contiguous runs and each run
					// is drawn.
					foreach (Hex item in list)
					{
						CellData cellData = map.GetCellByHex(item);
						List<Hex> neighboursHexes = cellData.GetNeighboursHexs();
						string text = string.Empty;
						for (int i = 0; i < neighboursHexes.Count; i++)
						{
							bool func(Hex x) => x.X == neighboursHexes[i].X && x.Y == neighboursHexes[i].Y;
							if (!list.Any(func))
							{
								text += i.ToString();
							}
						}
						List<string> allConnectionsOnHex = new List<string>();
						SearchAllConnectionsAvailableHex(text, allConnectionsOnHex);
						DrawAvailableZoneOnHex(item, allConnectionsOnHex);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
			}
		}

		/// <summary>
		/// Draws one outline sprite per run of open sides. A run of length 0 or 6 is skipped. A run
		/// length with no sprite list throws, and the catch then stops the remaining runs.
		/// </summary>
		private void DrawAvailableZoneOnHex(Hex availableHex, List<string> allConnectionsOnHex)
		{
			try
			{
				foreach (string allConnectionsOnHex2 in allConnectionsOnHex)
				{
					if (allConnectionsOnHex2.Length <= 0 || allConnectionsOnHex2.Length >= 6)
					{
						continue;
					}
					GameObject gameObject = new GameObject();
					SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
					// Takes the first entry whose name part contains the run as a substring. If
					// none matches, the default pair is returned and the object gets no sprite.
					KeyValuePair<string, Sprite> keyValuePair = _zoneAreaSpritesByDirection[allConnectionsOnHex2.Length].FirstOrDefault((KeyValuePair<string, Sprite> x) => x.Key.Contains(allConnectionsOnHex2));
					spriteRenderer.sprite = keyValuePair.Value;
					// An odd index is the third-part entry of a sprite, which the sprite shows
					// turned by 180 degrees.
					if (_zoneAreaSpritesByDirection[allConnectionsOnHex2.Length].IndexOf(keyValuePair) % 2 != 0)
					{
						gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
					}
					gameObject.transform.SetParent(MoveAreaRoot);
					gameObject.transform.localPosition = HexToWorld(availableHex);
					_avaliableMoveObjects.Add(gameObject);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Groups open sides into runs that are contiguous around the hex, wrapping 5 to 0. For
		/// example, open "0145" starts at 0, goes forward to 1 and stops at closed 2, then goes
		/// backward 5, 4 and stops at 3. That gives one run, "0154", and the chars 1, 4 and 5 are
		/// then skipped.
		/// </summary>
		private void SearchAllConnectionsAvailableHex(string notConnectedDirections, List<string> directionZoneAreas)
		{
			try
			{
				foreach (char directionChar in notConnectedDirections)
				{
					// A side already inside an earlier run does not start a new run.
					if (directionZoneAreas.Any((string x) => x.Contains(directionChar)))
					{
						continue;
					}
					string run = string.Empty + directionChar;
					// Subtracting 48, the ASCII code of '0', turns the digit char into its side
					// number.
					int side = directionChar - 48;
					int nextSide = ((side != 5) ? (side + 1) : 0);
					while (!run.Contains(nextSide.ToString()) && notConnectedDirections.Contains(nextSide.ToString()))
					{
						run += nextSide;
						nextSide = ((nextSide != 5) ? (nextSide + 1) : 0);
					}
					// The backward sweep starts again from the original side, not from the end of
					// the forward sweep.
					nextSide = ((side != 0) ? (side - 1) : 5);
					while (!run.Contains(nextSide.ToString()) && notConnectedDirections.Contains(nextSide.ToString()))
					{
						run += nextSide;
						nextSide = ((nextSide != 0) ? (nextSide - 1) : 5);
					}
					directionZoneAreas.Add(run);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Adds an animated highlight under HLRoot. RemoveHighLightHexes removes all of them
		/// together.
		/// </summary>
		public void HighLightHex(Hex hex)
		{
			try
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(HightLightPrefab);
				gameObject.transform.SetParent(HLRoot);
				gameObject.transform.localPosition = HexToWorld(hex);
				gameObject.GetComponent<Animator>().Play("hexhlope");
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void RemoveHighLightHexes()
		{
			HLRoot.DeleteAllChild();
		}

		/// <summary>
		/// Room ability views and token occupancy are refreshed first. The move overlay is redrawn
		/// only when Agility is not zero; otherwise the existing overlay stays.
		/// </summary>
		public void UpdateSelectedUnitAvaliableMove()
		{
			try
			{
				CheckRoomAbilityShowed();
				CheckMapTokens();
				if (!(SelectedUnit == null) && SelectedUnit.Data.GetGameStat("Agility") != 0)
				{
					Debug.Log("UpdateSelectedUnitAvaliableMove");
					List<Hex> avHexes = GameState.Instance.CurrentRoom.GetAvailableMoveHexesNoCalculate();
					ShowSelectedUnitAvailableMove(avHexes);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Shoot targets are shown only for a friendly ranged unit that has no enemy in its control
		/// zone and a Reload modifier of 0. Markers go into _avaliableMoveObjects, so
		/// HideAvalibleMove removes them, not HideShootInfo.
		/// </summary>
		public void UpdateRangeMapInfo()
		{
			try
			{
				HideShootInfo();
				if (SelectedUnit != null && !SelectedUnit.IsEnemy && SelectedUnit.IsRange && !SelectedUnit.HasEnemyInControlZone() && SelectedUnit.Data.CalcModificatorsForStat("Reload") == 0)
				{
					List<string> possibleTarget = GameState.Instance.CurrentRoom.GetSelectedUnit.GetPossibleTarget();
					foreach (UnitView value2 in _units.Values)
					{
						UnitView uc = value2;
						if (uc.IsEnemy)
						{
							// An enemy is skipped if any cell on the line from the shooter is
							// no-shoot, or if its id is missing from the room's possible-target
							// list.
							if ((from x in MapData.Line(SelectedUnit.CurrentHex, uc.CurrentHex)
							where DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(DynamycMap.GetCell(x))
							select x).Any() || possibleTarget.All((string x) => !x.Equals(uc.Data.UniqId)))
							{
								continue;
							}
							GameObject gameObject = UnityEngine.Object.Instantiate(ShootAttackAreaPrefab);
							gameObject.transform.SetParent(MoveAreaRoot);
							gameObject.transform.localPosition = HexToWorld(uc.CurrentHex);
							_avaliableMoveObjects.Add(gameObject);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Adds a shoot-style marker to _targetHexes so RemoveTargetHexes can remove it without
		/// touching the move overlay.
		/// </summary>
		public void SetTargetHex(Hex hex)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(ShootAttackAreaPrefab);
			gameObject.transform.SetParent(MoveAreaRoot);
			gameObject.transform.localPosition = HexToWorld(hex);
			_targetHexes.Add(gameObject);
		}

		public void RemoveTargetHexes()
		{
			foreach (GameObject targetHex in _targetHexes)
			{
				UnityEngine.Object.Destroy(targetHex);
			}
			_targetHexes.Clear();
		}

		/// <summary>
		/// Needs a selected unit, because the arc starts from its hex. When the flight ends, the
		/// callback runs before smoke is spawned on every listed hex.
		/// </summary>
		public void ShowSmoke(List<Hex> hexes, Hex targetHex, Action<List<Hex>> action = null)
		{
			Vector3 position = HexToWorld(SelectedUnit.CurrentHex);
			position.y += 100f;
			// Depth goes by row and column. For example, hex (3, 2) gives -1015 - (40 + 3) =
			// -1058.
			position.z = -1015 - (20 * SelectedUnit.CurrentHex.Y + SelectedUnit.CurrentHex.X);
			Vector3 vector = HexToWorld(targetHex);
			vector.z = -1015 - (20 * targetHex.Y + targetHex.X);
			vector.y += 100f;
			Vector3 vector2 = vector - position;
			Vector3 vector3 = position - vector;
			// Both ends are pulled 60 units toward each other so the arc starts and ends off the
			// unit sprites.
			position += vector2.normalized * 60f;
			vector += vector3.normalized * 60f;
			Vector3[] path = BezieInterpolate(position, vector);
			GameObject Boiler = UnityEngine.Object.Instantiate(BoilerPrefab);
			Boiler.transform.SetParent(MoveAreaRoot);
			Boiler.transform.localPosition = position;
			// The flying object follows the 50-point Bezier path in 0.4 seconds and is destroyed
			// when it arrives.
			TweenSettingsExtensions.OnComplete(Boiler.transform.DOLocalPath(path, 0.4f, PathType.Linear, PathMode.Full3D), delegate
			{
				UnityEngine.Object.Destroy(Boiler);
				if (action != null)
				{
					action(hexes);
				}
				foreach (Hex hex in hexes)
				{
					Vector3 position2 = HexToWorld(hex);
					GameObject gameObject = UnityEngine.Object.Instantiate(HexSmokePrefab);
					gameObject.transform.SetParent(MoveAreaRoot);
					gameObject.transform.localPosition = position2;
				}
			});
		}

		private bool IsAnyUnitBehindObject(MapObjectController mapObjectController)
		{
			foreach (UnitView value in _units.Values)
			{
				if (mapObjectController.IsInShadowZone(value.CurrentHex))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true when any non-enemy unit view stands in the object's shadow zone. A null or
		/// empty view map gives false.
		/// </summary>
		private bool IsMyUnitBehindObject(MapObjectController mapObjectController)
		{
			if (_units == null || _units.Count == 0)
			{
				return false;
			}
			foreach (UnitView value in _units.Values)
			{
				if (!value.IsEnemy && mapObjectController.IsInShadowZone(value.CurrentHex))
				{
					return true;
				}
			}
			return false;
		}

		private void SetupObjects()
		{
			try
			{
				SetupObjects(DynamycMap.Cells);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Cells with an empty ObjectId, or one starting with '*', get no instance. A '*' id refers
		/// to another object's block zone, which GetObjectControllerByNameAndPosition resolves.
		/// </summary>
		private void SetupObjects(List<CellData> Cells)
		{
			try
			{
				foreach (CellData Cell in Cells)
				{
					if (string.IsNullOrEmpty(Cell.ObjectId))
					{
						continue;
					}
					if (Cell.ObjectId[0] == '*')
					{
						continue;
					}
					MapObject mapObjectByName = Game.I.Config.GetMapObjectByName(Cell.ObjectId);
					if (mapObjectByName == null)
					{
						// An unknown object name is cleared on the cell itself, so later lookups
						// treat the cell as having no object.
						Cell.ObjectId = string.Empty;
						Debug.Log(Cell.ObjectId);
					}
					else
					{
						InstantiateMapObject(mapObjectByName, Cell.Hex);
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Object and Position must be set before Init. The new controller is then added to
		/// Objects.
		/// </summary>
		public void InstantiateMapObject(MapObject mo, Hex hex)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(MapObjectPrefab);
			gameObject.transform.SetParent(ObjectsRoot);
			gameObject.transform.localPosition = HexToWorld(hex);
			MapObjectController component = gameObject.GetComponent<MapObjectController>();
			component.Object = mo;
			component.Position = hex;
			component.Init();
			Objects.Add(component);
		}

		/// <summary>
		/// Makes the views match the room's current abilities. New ability ids get a view; ids no
		/// longer present are destroyed, or only dropped when their value is null.
		/// </summary>
		public void CheckRoomAbilityShowed()
		{
			foreach (Ability roomAbility in GameState.Instance.CurrentRoom.GetRoomAbilities())
			{
				if (!_roomAbilityViews.ContainsKey(roomAbility.Id))
				{
					InstantiateRoomAbility(roomAbility);
				}
			}
			// The stale keys are copied with ToList so the dictionary can be changed while looping
			// over them.
			List<string> list = _roomAbilityViews.Keys.Where((string x) => !GameState.Instance.CurrentRoom.GetRoomAbilities().Any((Ability y) => y.Id.Equals(x))).ToList();
			foreach (string item in list)
			{
				if (_roomAbilityViews.ContainsKey(item))
				{
					if (_roomAbilityViews[item] != null)
					{
						UnityEngine.Object.Destroy(_roomAbilityViews[item]);
					}
					_roomAbilityViews.Remove(item);
				}
			}
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate Id, and CheckRoomAbilityShowed checks first. An
		/// ability that ShouldShow rejects is stored as null so it is not retried.
		/// </summary>
		public void InstantiateRoomAbility(Ability ability)
		{
			if (_roomAbilityHelper.ShouldShow(ability))
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(MapObjectPrefab);
				gameObject.name = "blabla";
				gameObject.transform.SetParent(ObjectsRoot);
				MapObjectController component = gameObject.GetComponent<MapObjectController>();
				component.MainImage.sprite = BushidoAssetManager.Instance.GetSprite(_roomAbilityHelper.GetAbilityImageName(ability));
				component.Position = ability.Data.TargetCell;
				Vector3 localPosition = GameMapController.HexToWorld(ability.Data.TargetCell);
				// Depth here has no base offset: hex (4, 3) gives -(60 + 4) = -64, unlike the -999
				// base used for tokens.
				localPosition.z = -(20 * ability.Data.TargetCell.Y + ability.Data.TargetCell.X);
				gameObject.transform.localPosition = localPosition;
				_roomAbilityViews.Add(ability.Id, gameObject);
			}
			else
			{
				_roomAbilityViews.Add(ability.Id, null);
			}
		}

		/// <summary>
		/// Only the sprite of the first object at the hex is hidden. The controller stays in
		/// Objects.
		/// </summary>
		public void RemoveMapObjectOnHex(Hex hex)
		{
			foreach (MapObjectController @object in Objects)
			{
				if (@object.Position == hex)
				{
					@object.HideSprite();
					break;
				}
			}
		}

		/// <summary>
		/// Replaces any token already on the hex. Depth is -999 - (20 * Y + X); for example, hex
		/// (5, 2) gives -1044.
		/// </summary>
		public void InitMapToken(MapTokenType type, Hex hex)
		{
			try
			{
				RemoveMapToken(hex);
				GameObject gameObject = UnityEngine.Object.Instantiate(MapTokenPrefab);
				gameObject.transform.SetParent(ObjectsRoot);
				int z = -999 - (20 * hex.Y + hex.X);
				gameObject.transform.localPosition = HexToWorld(hex, z);
				MapTokenController component = gameObject.GetComponent<MapTokenController>();
				component.Init(type, hex);
				MapTokens.Add(component);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Each token removes itself before the list is emptied.
		/// </summary>
		public void RemoveAllMapToken()
		{
			try
			{
				foreach (MapTokenController mapToken in MapTokens)
				{
					mapToken.RemoveToken();
				}
				MapTokens.Clear();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void RemoveMapToken(Hex hex)
		{
			try
			{
				MapTokenController mapTokenController = MapTokens.FirstOrDefault((MapTokenController x) => x.GetHex() == hex);
				if (mapTokenController != null)
				{
					mapTokenController.RemoveToken();
					MapTokens.Remove(mapTokenController);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Has no effect when no token sits on the hex.
		/// </summary>
		public void SetTokenCounter(int item2, Hex hex)
		{
			MapTokenController mapTokenController = MapTokens.FirstOrDefault((MapTokenController x) => x.GetHex() == hex);
			if (mapTokenController != null)
			{
				mapTokenController.SetTokenCounter(item2);
			}
		}

		public void SetTokenActive(Hex hex)
		{
			try
			{
				MapTokenController mapTokenController = MapTokens.FirstOrDefault((MapTokenController x) => x.GetHex() == hex);
				if (mapTokenController != null)
				{
					mapTokenController.SetTokenActive();
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void SetRayesOff(Hex hex)
		{
			try
			{
				MapTokenController mapTokenController = MapTokens.FirstOrDefault((MapTokenController x) => x.GetHex() == hex);
				if (mapTokenController != null)
				{
					mapTokenController.SetRayesOff();
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Tells every token whether a unit now stands on its hex.
		/// </summary>
		public void CheckMapTokens()
		{
			try
			{
				foreach (MapTokenController mapToken in MapTokens)
				{
					mapToken.SetUnitOnToken(GameState.Instance.DynamycMap.IsUnitOnHex(mapToken.GetHex()));
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Destroys all object instances and empties Objects, or creates the list on first use.
		/// </summary>
		private void ClearGameObjects()
		{
			try
			{
				if (Objects != null)
				{
					foreach (MapObjectController @object in Objects)
					{
						UnityEngine.Object.Destroy(@object.gameObject);
					}
					Objects.Clear();
				}
				else
				{
					Objects = new List<MapObjectController>();
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		protected override void HexDoubleClick(Hex hex)
		{
			HideAllServiceInfo();
		}

		/// <summary>
		/// Uses the single shared ArrowGO: it is raised 110 units, starts 100 units along the line
		/// toward the target, turns by the hex angle minus 90 degrees, moves for 0.5 seconds and is
		/// then hidden. A second call before it finishes moves the same object.
		/// </summary>
		public void Shoot(Hex from, Hex to, bool isArrow)
		{
			try
			{
				Vector3 vector = HexToWorld(from);
				Vector3 vector2 = HexToWorld(to);
				vector.y += 110f;
				vector2.y += 110f;
				Vector3 b = (vector2 - vector).normalized * 100f;
				vector += b;
				int angleBetweenHex = Utils.GetAngleBetweenHex(from, to);
				Quaternion identity = Quaternion.identity;
				identity.eulerAngles = new Vector3(0f, 0f, angleBetweenHex - 90);
				ArrowGO.transform.rotation = identity;
				ArrowGO.transform.position = vector;
				ArrowGO.SetActive(value: true);
				TweenSettingsExtensions.OnComplete(ShortcutExtensions.DOMove(ArrowGO.transform, vector2, 0.5f), delegate
				{
					ArrowGO.SetActive(value: false);
				});
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Previews the clicked hex for a friendly selected unit, and only on a fully passable
		/// cell. A path preview is drawn when the unit can move there. If a unit stands on the hex,
		/// a shot preview is chosen over a melee preview.
		/// </summary>
		protected override void HexFirstClick(Hex hex)
		{
			try
			{
				HideAllServiceInfo();
				Debug.Log(hex.ToString());
				CellData cellByHex = DynamycMap.GetCellByHex(hex);
				if (cellByHex == null)
				{
					return;
				}
				if (SelectedUnit != null && !SelectedUnit.IsEnemy && cellByHex.IsFullPassability)
				{
					if (ShouldMove(hex))
					{
						FindPathAndShow(SelectedUnit.CurrentHex, hex, SelectedUnit.GetGameStat("Agility"));
					}
					if (DynamycMap.IsUnitOnHex(hex))
					{
						string unitUniqId = DynamycMap.GetUnitOnHex(hex).UniqId;
						if (ShouldShot(hex))
						{
							// The shot preview wins if the line is clear or melee is impossible. A
							// blocked line next to a reachable enemy therefore gets a melee
							// preview instead.
							if (!IsBlockShoot(hex) || !CanAttack(hex))
							{
								ShotFirstClickShow(hex, unitUniqId);
								return;
							}
						}
						if (CanAttack(hex))
						{
							AttackFirstClickShow(hex, unitUniqId);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.ToString());
			}
		}

		protected override void ClickDeselect()
		{
			base.ClickDeselect();
			HideAllServiceInfo();
		}

		/// <summary>
		/// Needs a ranged selected unit with no enemy in its control zone, and an enemy of the
		/// room's selected unit on the hex.
		/// </summary>
		private bool ShouldShot(Hex hex)
		{
			return SelectedUnit.IsRange && DynamycMap.IsUnitOnHex(hex) && DynamycMap.GetUnitOnHex(hex).IsEnemy(DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit)) && !SelectedUnit.HasEnemyInControlZone();
		}

		/// <summary>
		/// True if any cell on the line from the shooter to the hex is marked no-shoot.
		/// </summary>
		private bool IsBlockShoot(Hex hex)
		{
			List<Hex> source = MapData.Line(SelectedUnit.CurrentHex, hex);
			return source.Any((Hex x) => DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(DynamycMap.GetCell(x)));
		}

		/// <summary>
		/// For a blocked line, the target gets a "not" confirmation, the trace line ends at the
		/// first blocking hex and the block label is shown there. For a clear line, the target gets
		/// a "shot" confirmation with the dice count.
		/// </summary>
		private void ShotFirstClickShow(Hex hex, string unitUniqId)
		{
			try
			{
				UnitView unitView = _units[unitUniqId];
				if (!(unitView == null))
				{
					List<Hex> source = MapData.Line(SelectedUnit.CurrentHex, unitView.CurrentHex);
					if (source.Any((Hex x) => DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(DynamycMap.GetCell(x))))
					{
						ConfirmOnUnit(unitUniqId, UnitConfirmType.not);
						Hex hex2 = source.First((Hex x) => DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(DynamycMap.GetCell(x)));
						ShowTraceLine(SelectedUnit, hex2, interpolate: false);
						ShowShootBlockInfo(hex2);
					}
					else
					{
						ConfirmOnUnit(unitUniqId, UnitConfirmType.shot);
						ActionKickUnit.KickActionParams value = new ActionKickUnit.KickActionParams
						{
							attackerUnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
							defenderUnitUniqId = DynamycMap.GetUnitOnHex(hex).UniqId
						};
						Pair<ActionType, object> actionPair = new Pair<ActionType, object>(ActionType.UnitShoot, value);
						ShowTraceLine(SelectedUnit, DynamycMap.GetUnitOnHex(hex));
						// A cube count of -1 means there are no dice to show, so no labels are
						// drawn.
						int actionCube = Helper.GetActionCube(actionPair, unitUniqId, out int _);
						if (actionCube != -1)
						{
							ShowShootInfo(unitView, actionCube, enemy: false);
							UpdateDiceDiscountInfo(SelectedUnit, unitView, actionCube);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// The hex must always be in the room's move set. A melee unit may move to any such hex,
		/// while a ranged unit may only move to empty ones. Any unit with an enemy in its control
		/// zone may move to any such hex, occupied ones included.
		/// </summary>
		private bool ShouldMove(Hex hex)
		{
			return (!SelectedUnit.IsRange && GameState.Instance.CurrentRoom.IsHexInAvailableMove(hex)) || (SelectedUnit.IsRange && !DynamycMap.IsUnitOnHex(hex) && GameState.Instance.CurrentRoom.IsHexInAvailableMove(hex)) || (SelectedUnit.HasEnemyInControlZone() && GameState.Instance.CurrentRoom.IsHexInAvailableMove(hex));
		}

		/// <summary>
		/// True when an enemy of the room's selected unit stands on a hex that is in the move set.
		/// </summary>
		private bool CanAttack(Hex hex)
		{
			return DynamycMap.IsUnitOnHex(hex) && DynamycMap.GetUnitOnHex(hex).IsEnemy(DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit)) && GameState.Instance.CurrentRoom.IsHexInAvailableMove(hex);
		}

		/// <summary>
		/// Shows two labels: the dice count over the target, and the count without luck over the
		/// attacker. Nothing is shown unless both counts differ from -1.
		/// </summary>
		private void AttackFirstClickShow(Hex hex, string unitUniqId)
		{
			try
			{
				Pair<ActionType, object> actionPair = Helper.MakeMovePair(hex);
				int actionCube = Helper.GetActionCube(actionPair, unitUniqId, out int cubeWithoutLuck);
				if (actionCube != -1 && cubeWithoutLuck != -1)
				{
					ShowShootInfo(_units[unitUniqId], actionCube, enemy: false);
					ShowShootInfo(SelectedUnit, cubeWithoutLuck, enemy: true);
					ConfirmOnUnit(unitUniqId, UnitConfirmType.attack);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Clears every confirmation first, so at most one unit is confirmed at a time.
		/// </summary>
		public void ConfirmOnUnit(string unitId, UnitConfirmType type)
		{
			try
			{
				DeselectUnitConfirmation();
				if (_units.ContainsKey(unitId))
				{
					_units[unitId].Confirm(type);
				}
				else
				{
					Debug.LogError("Unit already delete - " + unitId);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void DeselectUnitConfirmation()
		{
			try
			{
				foreach (UnitView value in _units.Values)
				{
					value.DeselectConfirmation();
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void HidePath()
		{
			try
			{
				foreach (GameObject pathObject in _pathObjects)
				{
					UnityEngine.Object.Destroy(pathObject);
				}
				_pathObjects.Clear();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Shows a path preview from one hex to another. The pair is stored before the validity
		/// check, so a pair that drew nothing is tried again, because no path objects exist.
		/// </summary>
		public void FindPathAndShow(Hex from, Hex to, int maxLength)
		{
			try
			{
				// Same from and to as last time, with the path still shown: nothing is redrawn.
				if (!(from == _prevFrom) || !(to == _prevTo) || _pathObjects.Count == 0)
				{
					_prevFrom = from;
					_prevTo = to;
					HidePath();
					if (MapStatic.IsHexValid(to) && DynamycMap.GetCellByHex(to).IsFullPassability)
					{
						PathTrack pathTrack = FindPath(from, to, maxLength);
						if (pathTrack != null && pathTrack.Track != null)
						{
							for (int i = 0; i < pathTrack.Track.Count; i++)
							{
								// Step 0 is the start hex and gets no arrow.
								if (i <= 0)
								{
									continue;
								}
								Hex hex = pathTrack.Track[i].Hex;
								Vector3 localPosition = HexToWorld(hex);
								GameObject gameObject = UnityEngine.Object.Instantiate(PathHexPrefab);
								gameObject.transform.SetParent(PathRoot);
								gameObject.transform.localScale = Vector3.one;
								gameObject.transform.localPosition = localPosition;
								SpriteRenderer component = gameObject.GetComponent<SpriteRenderer>();
								_pathObjects.Add(gameObject);
								// A middle step whose next step has no attack action gets a turn
								// sprite from the table, looked up by direction to the previous
								// hex and then to the next hex. For a track A, B, C, D, hexes B
								// and C get turn pieces and D gets the end piece.
								if (i + 1 < pathTrack.Track.Count && !pathTrack.Track[i + 1].HasAttackAction)
								{
									int newDirection = Utils.GetNewDirection(hex, pathTrack.Track[i - 1].Hex);
									int newDirection2 = Utils.GetNewDirection(hex, pathTrack.Track[i + 1].Hex);
									component.sprite = _arrowMap[newDirection][newDirection2].Item1;
									if (_arrowMap[newDirection][newDirection2].Item2)
									{
										component.transform.Rotate(0f, 180f, 0f);
									}
								}
								else
								{
									// The end piece follows the direction of travel into this hex.
									// Directions 0 to 2 use ArrowsEnd 2, 1 and 0 mirrored;
									// directions 3 to 5 use 0, 1 and 2 unmirrored.
									int newDirection3 = Utils.GetNewDirection(pathTrack.Track[i - 1].Hex, hex);
									switch (newDirection3)
									{
									case 0:
										component.sprite = ArrowsEnd[2];
										component.transform.Rotate(0f, 180f, 0f);
										break;
									case 1:
										component.sprite = ArrowsEnd[1];
										component.transform.Rotate(0f, 180f, 0f);
										break;
									case 2:
										component.sprite = ArrowsEnd[0];
										component.transform.Rotate(0f, 180f, 0f);
										break;
									case 3:
										component.sprite = ArrowsEnd[0];
										break;
									case 4:
										component.sprite = ArrowsEnd[1];
										break;
									case 5:
										component.sprite = ArrowsEnd[2];
										break;
									}
									// Drawing stops at the first end piece, so no steps after it
									// are drawn.
									break;
								}
							}
							return;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.ToString());
			}
		}

		public bool IsHexInControlArea(Unit unit, Hex hex)
		{
			CellData cellByHex = DynamycMap.GetCell(hex);
			return IsHexInControlArea(unit, cellByHex);
		}

		/// <summary>
		/// A cell is in a unit's control area when any neighbouring cell holds an enemy of that
		/// unit. A null cell or unit gives false.
		/// </summary>
		public bool IsHexInControlArea(Unit unit, CellData cell)
		{
			if (cell == null || unit == null)
			{
				return false;
			}
			return cell.AllNeighbours().Any((CellData data) => DynamycMap.IsUnitOnCell(data) && unit.IsEnemy(DynamycMap.GetUnitOnCell(data)));
		}

		/// <summary>
		/// Plain A* between the two cells, with both search flags off.
		/// </summary>
		public List<CellData> FindCellDataPath(Hex from, Hex to, int maxLength)
		{
			CellData start = DynamycMap.GetCell(from);
			CellData goal = DynamycMap.GetCell(to);
			return new AStarSearch(start, goal, ignoreAll: false, tryToLast: false).ReconstructPath(maxLength);
		}

		internal PathTrack CreatePathByHexes(List<Hex> hexes)
		{
			if (hexes == null || hexes.Count < 2)
			{
				return null;
			}
			new PathTrack();
			if (DynamycMap.GetUnitOnHex(hexes.First()) == null)
			{
				return null;
			}
			return new PathTrack();
		}

		/// <summary>
		/// The unit defaults to the one standing on the start hex. Before the search, every map
		/// cell's IsControlZone flag is rewritten, and the flags stay set after the call.
		/// </summary>
		internal PathTrack FindPath(Hex from, Hex to, int maxLength, Unit unit = null)
		{
			try
			{
				unit = ((unit != null) ? unit : DynamycMap.GetUnitOnHex(from));
				CellData cell = DynamycMap.GetCell(from);
				CellData cell2 = DynamycMap.GetCell(to);
				foreach (CellData cell3 in DynamycMap.Cells)
				{
					// Occupied cells never count as control zone during the search.
					cell3.IsControlZone = (IsHexInControlArea(unit, cell3) && !DynamycMap.IsUnitOnCell(cell3));
				}
				// The start cell is recomputed without the occupancy test, because the moving unit
				// itself stands there.
				cell.IsControlZone = IsHexInControlArea(unit, from);
				// The search may walk over control zones when the move length is 1 or the room
				// says the current unit ignores them.
				bool isWalkover = maxLength == 1 || GameState.Instance.CurrentRoom.IsCurrentUnitIgnoreControlZone();
				AStarSearch aStarSearch = new AStarSearch(cell, cell2, isWalkover);
				List<CellData> list = aStarSearch.ReconstructPath(maxLength);
				if (list.Count == 0)
				{
					// If no full path is found, a second search runs with tryToLast set.
					aStarSearch = new AStarSearch(cell, cell2, isWalkover, tryToLast: true);
					list = aStarSearch.ReconstructPath(maxLength);
				}
				PathTrack pathTrack = new PathTrack();
				foreach (CellData item in list)
				{
					pathTrack.Track.Add(new PathTrack.TrackStep
					{
						Hex = item.Hex
					});
				}
				if (unit == null)
				{
					return pathTrack;
				}
				// When a unit is known, a path that does not end on the requested hex is cleared.
				// Partial paths are therefore returned only when there is no unit.
				if (pathTrack.Track.Count > 0)
				{
					Hex hex = pathTrack.Track[pathTrack.Track.Count - 1].Hex;
					if (hex.X != to.X || hex.Y != to.Y)
					{
						pathTrack.Clear();
					}
				}
				return pathTrack;
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.ToString());
			}
			return null;
		}

		/// <summary>
		/// Runs the cursor-behind check each frame while a game or replay runs. Key handling runs
		/// in any state, and OnDragVector decides whether panning applies.
		/// </summary>
		public void LateUpdate()
		{
			try
			{
				if ((GameState.Instance.CurrentRoom != null && GameState.Instance.CurrentRoom.IsGameStarted) || GameState.Instance.State == GameState.States.Replay)
				{
					ChechkObjectsForHideShow();
				}
				if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
				{
					// OnDragVector subtracts the vector, so A or Left passes +x and the camera
					// moves toward -x.
					OnDragVector(1f * _scrollSpeed, 0f);
				}
				if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
				{
					OnDragVector(-1f * _scrollSpeed, 0f);
				}
				if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
				{
					OnDragVector(0f, 1f * _scrollSpeed);
				}
				if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
				{
					OnDragVector(0f, -1f * _scrollSpeed);
				}
				if (Input.GetKey(KeyCode.PageUp) || Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.KeypadPlus))
				{
					// Each held frame passes 0.7, which ZoomMap turns into a size change of 0.7 *
					// 150 = 105.
					ZoomMap(_scrollSpeed / 10f);
				}
				if (Input.GetKey(KeyCode.PageDown) || Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.KeypadMinus))
				{
					ZoomMap((0f - _scrollSpeed) / 10f);
				}
				if (Input.GetKeyDown(KeyCode.Home))
				{
					// Home tweens to MaxZoom, the widest allowed view.
					ZoomToSize(MaxZoom);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// A positive zoom shrinks the orthographic size, which zooms in. For example, size 600
		/// with zoom 0.7 gives 600 - 105 = 495, then the result is clamped to MinZoom and MaxZoom.
		/// </summary>
		public override void ZoomMap(float zoom)
		{
			try
			{
				float num = UiCam.orthographicSize - zoom * ZoomSpeed;
				if (num > MaxZoom)
				{
					num = MaxZoom;
				}
				if (num < MinZoom)
				{
					num = MinZoom;
				}
				ZoomToSize(num);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Tweens the size over 0.5 seconds. The position is clamped again on every update because
		/// the visible area changes with the size.
		/// </summary>
		private void ZoomToSize(float size)
		{
			TweenSettingsExtensions.OnUpdate(ShortcutExtensions.DOOrthoSize(UiCam, size, 0.5f), delegate
			{
				UiCam.transform.localPosition = CameraClampPosition(UiCam.transform.localPosition);
			});
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		/// <summary>
		/// Panning is ignored in the state whose value is 0 and in Pause. The move scales with
		/// orthographic size over half the screen height: with a 1080-pixel screen and size 1080, a
		/// step of 7 moves 14 units.
		/// </summary>
		public void OnDragVector(float x, float y)
		{
			try
			{
				if (GameState.Instance.State != 0 && GameState.Instance.State != GameState.States.Pause)
				{
					Vector3 newPos = UiCam.transform.localPosition - new Vector3(x, y) * UiCam.orthographicSize / (float)(Screen.height / 2);
					UiCam.transform.localPosition = CameraClampPosition(newPos);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Rounds the position to whole units, measures half the visible width and height from the
		/// camera corners, and keeps that rectangle inside the board, which spans ±2048 by ±1536.
		/// For example, half width 960 and x -1200 give a left edge of -2160, so x becomes -1088.
		/// When the view is wider than the board, the right-edge check runs last and wins.
		/// </summary>
		public Vector3 CameraClampPosition(Vector3 newPos)
		{
			newPos = new Vector3(Mathf.Round(newPos.x), Mathf.Round(newPos.y), newPos.z);
			Vector3 bottomLeft = UiCam.ScreenToWorldPoint(new Vector2(0f, 0f));
			bottomLeft = new Vector2(Mathf.Round(bottomLeft.x), Mathf.Round(bottomLeft.y));
			Vector3 topRight = UiCam.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
			topRight = new Vector2(Mathf.Round(topRight.x), Mathf.Round(topRight.y));
			float halfWidth = Mathf.Abs(topRight.x - bottomLeft.x) * 0.5f;
			float halfHeight = Mathf.Abs(topRight.y - bottomLeft.y) * 0.5f;
			float left = newPos.x - halfWidth;
			float right = newPos.x + halfWidth;
			float bottom = newPos.y - halfHeight;
			float top = newPos.y + halfHeight;
			int boardHalfWidth = 2048;
			int boardHalfHeight = 1536;
			if (left <= -boardHalfWidth)
			{
				newPos.x = -boardHalfWidth + halfWidth;
			}
			if (right >= boardHalfWidth)
			{
				newPos.x = boardHalfWidth - halfWidth;
			}
			if (bottom <= -boardHalfHeight)
			{
				newPos.y = halfHeight - boardHalfHeight;
			}
			if (top >= boardHalfHeight)
			{
				newPos.y = -halfHeight + boardHalfHeight;
			}
			return newPos;
		}

		/// <summary>
		/// Rebuilds the line-of-fire markers and counts what stands between shooter and target. The
		/// target hex is skipped. Hexes within one step of the shooter, including the shooter's own
		/// hex, only light an object's ValidBlock and are never counted.
		/// </summary>
		public void UpdateDiceDiscountInfo(UnitView unit, UnitView target, int diceCount = 0)
		{
			try
			{
				foreach (UnitView value in _units.Values)
				{
					value.HideDiceDiscountInfo();
				}
				foreach (MapObjectController @object in Objects)
				{
					@object.HideDiceDiscountInfo();
				}
				foreach (GameObject blockCell in _blockCells)
				{
					UnityEngine.Object.Destroy(blockCell);
				}
				int num = 0;
				_blockCells.Clear();
				if (unit == null || target == null)
				{
					return;
				}
				List<Hex> list = MapData.Line(unit.CurrentHex, target.CurrentHex);
				foreach (Hex item in list)
				{
					if (target.CurrentHex.X == item.X && target.CurrentHex.Y == item.Y)
					{
						continue;
					}
					CellData cell = DynamycMap.GetCell(item);
					if (MapData.GetDistanceBetweenHex(unit.CurrentHex, item) <= 1)
					{
						if (cell != null && !string.IsNullOrEmpty(cell.ObjectId))
						{
							MapObjectController objectControllerByNameAndPosition = GetObjectControllerByNameAndPosition(cell.ObjectId, item);
							if (objectControllerByNameAndPosition != null)
							{
								objectControllerByNameAndPosition.ValidBlock.SetActive(value: true);
							}
						}
						continue;
					}
					// A block-object cell counts once and gets a block marker. If a unit also
					// stands on it, that unit counts again.
					if (Utils.IsCellBlockObject(cell))
					{
						ShowShootObjectInfo(item, HexInfoType.BlockDamage);
						num++;
						GameObject gameObject = UnityEngine.Object.Instantiate(BlockAreaPrefab);
						gameObject.transform.SetParent(MoveAreaRoot);
						gameObject.transform.localPosition = HexToWorld(item);
						_blockCells.Add(gameObject);
					}
					if (cell == null || !DynamycMap.IsUnitOnCell(cell))
					{
						continue;
					}
					UnitView unitView = _units[DynamycMap.GetUnitOnCell(cell).UniqId];
					if (!(unitView != null))
					{
						continue;
					}
					ShowShootObjectInfo(item, HexInfoType.BlockDamage);
					num++;
					// Every unit on the line counts, but only units that are not enemies of the
					// selected unit get a block marker.
					if (!DynamycMap.GetUnitOnHex(item).IsEnemy(DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit)))
					{
						GameObject gameObject2 = UnityEngine.Object.Instantiate(BlockAreaPrefab);
						gameObject2.transform.SetParent(MoveAreaRoot);
						gameObject2.transform.localPosition = HexToWorld(item);
						_blockCells.Add(gameObject2);
					}
				}
				// A count at or above the dice count gives NoShot. For example, three dice against
				// two blockers give ClearShot. With the default dice count of 0, the result is
				// always NoShot.
				if (num >= diceCount)
				{
					ShowShootObjectInfo(target.CurrentHex, HexInfoType.NoShot);
				}
				else
				{
					ShowShootObjectInfo(target.CurrentHex, HexInfoType.ClearShot);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// A plain name must match an object at exactly this hex. A '*' name is matched without the
		/// '*' against any object whose block zone covers the hex.
		/// </summary>
		private MapObjectController GetObjectControllerByNameAndPosition(string name, Hex hex)
		{
			if (name[0] != '*')
			{
				return Objects.FirstOrDefault((MapObjectController x) => x.Object.Name == name && x.Position.X == hex.X && x.Position.Y == hex.Y);
			}
			string blockName = name.Remove(0, 1);
			return Objects.FirstOrDefault((MapObjectController x) => x.Object.Name == blockName && x.IsInBlockZone(hex));
		}

		private void HideTraceLine()
		{
			TraceLineRenderer.gameObject.SetActive(value: false);
		}

		/// <summary>
		/// Hides the shared labels and clears block highlights, block labels, unit dice info, block
		/// markers and dice labels.
		/// </summary>
		private void HideShootInfo()
		{
			try
			{
				ShootInfo.SetActive(value: false);
				ShootBlockInfo.SetActive(value: false);
				foreach (MapObjectController @object in Objects)
				{
					@object.HideDiceDiscountInfo();
					@object.ValidBlock.SetActive(value: false);
				}
				foreach (GameObject blockGO in _blockGOs)
				{
					UnityEngine.Object.Destroy(blockGO);
				}
				_blockGOs.Clear();
				foreach (UnitView value in _units.Values)
				{
					value.HideDiceDiscountInfo();
				}
				foreach (GameObject blockCell in _blockCells)
				{
					UnityEngine.Object.Destroy(blockCell);
				}
				foreach (GameObject diceInfo in _diceInfos)
				{
					UnityEngine.Object.Destroy(diceInfo);
				}
				_blockCells.Clear();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// The value shown in the label comes from the caller; both callers pass dice counts. Each
		/// call makes a new clone under the template's parent.
		/// </summary>
		private void ShowShootInfo(UnitView unit, int distance, bool enemy)
		{
			try
			{
				ShootBlockInfo.SetActive(value: false);
				Vector3 vector = HexToWorld(unit.CurrentHex);
				vector.y += 75f;
				vector.z -= 1300f;
				GameObject gameObject = ((!enemy) ? UnityEngine.Object.Instantiate(ShootInfo) : UnityEngine.Object.Instantiate(EnemyShootInfo));
				_diceInfos.Add(gameObject);
				gameObject.transform.parent = ShootInfo.transform.parent;
				gameObject.transform.localPosition = vector;
				gameObject.SetActive(value: true);
				gameObject.GetChildByName("Label").GetComponent<Text>().text = distance.ToString();
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void HideShotBlockInfo()
		{
			ShootBlockInfo.SetActive(value: false);
		}

		/// <summary>
		/// Moves the single shared block label to 55 above the hex and shows it.
		/// </summary>
		public void ShowShootBlockInfo(Hex hex)
		{
			try
			{
				Vector3 localPosition = HexToWorld(hex);
				localPosition.y += 55f;
				localPosition.z -= 1300f;
				ShootBlockInfo.transform.localPosition = localPosition;
				ShootBlockInfo.SetActive(value: true);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// Each call makes a new clone tracked in _blockGOs, and its HexInfoController gets the
		/// info type.
		/// </summary>
		public void ShowShootObjectInfo(Hex hex, HexInfoType type)
		{
			try
			{
				Vector3 vector = HexToWorld(hex);
				vector.y += 55f;
				vector.z -= 1300f;
				GameObject gameObject = UnityEngine.Object.Instantiate(ShootObjectInfo);
				_blockGOs.Add(gameObject);
				gameObject.transform.localPosition = vector;
				gameObject.transform.parent = ShootObjectInfo.transform.parent;
				gameObject.SetActive(value: true);
				gameObject.GetComponent<HexInfoController>().Init(type);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		private void ShowTraceLine(UnitView selectedUnit, Unit unitData)
		{
			try
			{
				UnitView unitView = _units[unitData.UniqId];
				if (!(unitView == null))
				{
					ShowTraceLine(selectedUnit, unitView.CurrentHex);
				}
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		/// <summary>
		/// The end points are worked out as in ShowSmoke. The texture's x scale is the hex
		/// distance, so the pattern repeats once per hex; for example, 4 hexes gives (4, 1).
		/// </summary>
		public void ShowTraceLine(UnitView selectedUnit, Hex targetHex, bool interpolate = false)
		{
			Vector3 position = HexToWorld(selectedUnit.CurrentHex);
			position.y += 100f;
			position.z = -1015 - (20 * selectedUnit.CurrentHex.Y + selectedUnit.CurrentHex.X);
			Vector3 vector = HexToWorld(targetHex);
			vector.z = -1015 - (20 * targetHex.Y + targetHex.X);
			vector.y += 100f;
			Vector3 vector2 = vector - position;
			Vector3 vector3 = position - vector;
			position += vector2.normalized * 60f;
			vector += vector3.normalized * 60f;
			Vector3[] points = ((!interpolate) ? GetLineVector(position, vector) : BezieInterpolate(position, vector));
			PrintTraceLine(points, new Vector2(MapData.GetDistanceBetweenHex(selectedUnit.CurrentHex, targetHex), 1f));
		}

		private Vector3[] GetLineVector(Vector3 from, Vector3 to)
		{
			Vector3[] array = new Vector3[2];
			array[0] = from;
			array[1] = to;
			return array;
		}

		public void PrintTraceLine(Vector3[] points, Vector2 distance)
		{
			TraceLineRenderer.gameObject.SetActive(value: true);
			TraceLineRenderer.SetVertexCount(points.Length);
			TraceLineRenderer.SetPositions(points);
			TraceLineRenderer.material.SetTextureScale("_MainTex", distance);
		}

		/// <summary>
		/// Quadratic Bezier whose control point sits a quarter of the way from P0, raised by 200.
		/// For example, P0 (0,0,0) and P2 (400,0,0) give control (100,200,0), and t = 0.5 gives
		/// (150,100,0). Since t runs from 0 to 0.98, the last point stops just short of P2.
		/// </summary>
		public Vector3[] BezieInterpolate(Vector3 P0, Vector3 P2)
		{
			int pointCount = 50;
			Vector3[] points = new Vector3[pointCount];
			Vector3 b = P2 - P0;
			Vector3 control = P0 + b / 4f;
			control.y += 200f;
			for (int i = 0; i < pointCount; i++)
			{
				float t = 1f / pointCount * i;
				points[i] = (float)Math.Pow(1.0 - t, 2.0) * P0 + 2f * t * (1f - t) * control + (float)Math.Pow(t, 2.0) * P2;
			}
			return points;
		}

		/// <summary>
		/// Builds the table only once; later calls return early. Arrows must hold at least nine
		/// sprites. Each of the six directions maps to the five other directions, and reversed
		/// pairs share the same sprite and mirror flag.
		/// </summary>
		private void MakePathArrows()
		{
			if (_arrowMap == null)
			{
				_arrowMap = new Dictionary<int, Dictionary<int, Pair<Sprite, bool>>>();
			}
			if (_arrowMap.Count > 0)
			{
				return;
			}
			_arrowMap.Add(0, new Dictionary<int, Pair<Sprite, bool>>());
			_arrowMap.Add(1, new Dictionary<int, Pair<Sprite, bool>>());
			_arrowMap.Add(2, new Dictionary<int, Pair<Sprite, bool>>());
			_arrowMap.Add(3, new Dictionary<int, Pair<Sprite, bool>>());
			_arrowMap.Add(4, new Dictionary<int, Pair<Sprite, bool>>());
			_arrowMap.Add(5, new Dictionary<int, Pair<Sprite, bool>>());
			_arrowMap[0].Add(1, new Pair<Sprite, bool>(Arrows[0], Item2: false));
			_arrowMap[0].Add(2, new Pair<Sprite, bool>(Arrows[1], Item2: false));
			_arrowMap[0].Add(3, new Pair<Sprite, bool>(Arrows[2], Item2: false));
			_arrowMap[0].Add(4, new Pair<Sprite, bool>(Arrows[3], Item2: false));
			_arrowMap[0].Add(5, new Pair<Sprite, bool>(Arrows[4], Item2: false));
			_arrowMap[1].Add(0, new Pair<Sprite, bool>(Arrows[0], Item2: false));
			_arrowMap[1].Add(2, new Pair<Sprite, bool>(Arrows[5], Item2: false));
			_arrowMap[1].Add(3, new Pair<Sprite, bool>(Arrows[8], Item2: true));
			_arrowMap[1].Add(4, new Pair<Sprite, bool>(Arrows[6], Item2: false));
			_arrowMap[1].Add(5, new Pair<Sprite, bool>(Arrows[3], Item2: true));
			_arrowMap[2].Add(0, new Pair<Sprite, bool>(Arrows[1], Item2: false));
			_arrowMap[2].Add(1, new Pair<Sprite, bool>(Arrows[5], Item2: false));
			_arrowMap[2].Add(3, new Pair<Sprite, bool>(Arrows[7], Item2: false));
			_arrowMap[2].Add(4, new Pair<Sprite, bool>(Arrows[8], Item2: false));
			_arrowMap[2].Add(5, new Pair<Sprite, bool>(Arrows[2], Item2: true));
			_arrowMap[3].Add(0, new Pair<Sprite, bool>(Arrows[2], Item2: false));
			_arrowMap[3].Add(1, new Pair<Sprite, bool>(Arrows[8], Item2: true));
			_arrowMap[3].Add(2, new Pair<Sprite, bool>(Arrows[7], Item2: false));
			_arrowMap[3].Add(4, new Pair<Sprite, bool>(Arrows[5], Item2: true));
			_arrowMap[3].Add(5, new Pair<Sprite, bool>(Arrows[1], Item2: true));
			_arrowMap[4].Add(0, new Pair<Sprite, bool>(Arrows[3], Item2: false));
			_arrowMap[4].Add(1, new Pair<Sprite, bool>(Arrows[6], Item2: false));
			_arrowMap[4].Add(2, new Pair<Sprite, bool>(Arrows[8], Item2: false));
			_arrowMap[4].Add(3, new Pair<Sprite, bool>(Arrows[5], Item2: true));
			_arrowMap[4].Add(5, new Pair<Sprite, bool>(Arrows[0], Item2: true));
			_arrowMap[5].Add(0, new Pair<Sprite, bool>(Arrows[4], Item2: false));
			_arrowMap[5].Add(1, new Pair<Sprite, bool>(Arrows[3], Item2: true));
			_arrowMap[5].Add(2, new Pair<Sprite, bool>(Arrows[2], Item2: true));
			_arrowMap[5].Add(3, new Pair<Sprite, bool>(Arrows[1], Item2: true));
			_arrowMap[5].Add(4, new Pair<Sprite, bool>(Arrows[0], Item2: true));
		}
	}
}
