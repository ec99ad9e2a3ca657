/*
 * Drives the battle map view. It maps offset hex coordinates to local positions, draws arrow
 * sprites along a found path, and spawns move, attack, control and shooting-range markers around
 * the selected unit. It also keeps camera positions inside the game canvas and runs a coroutine
 * that waits for every unit to go idle before crediting moral and ending the round. SelectedUnit
 * is the shared state most methods read: SelectUnit replaces it, then rebuilds the move markers
 * and the range markers, and both sets go into _avaliableMoveObjects. The last fight's dice, units
 * and damage are kept in fields that CheckAllActionsFinish reads and then clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class GameMapController : MonoBehaviour, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {

        public string UnitAnimatorsPath;
        public string UnitMeshesPath;
        public string UnitShadowsPath;

        public LineRenderer TraceLineRenderer;
        public SpriteRenderer[] MapBacks;
        public string ObjectsPrefabsPath;
        public TimeLineController TimeLine;
        public RectTransform GameCanvas;
        public Camera UiCam;

        public Hex CursorHex;
        public Transform CursorHexTransform;

        public bool IsUnitDragged;

        public MapData Map;

        public GameObject PathHexPrefab;
        public Transform PathRoot;
        public Transform ObjectsRoot;
        public Transform MoveAreaRoot;
        /// <summary>
        /// Holds the markers spawned under MoveAreaRoot: the move, attack and control cells from
        /// UpdateSelectedUnitAvaliableMove and the target cells from UpdateRangeMapInfo.
        /// </summary>
        private readonly List<GameObject> _avaliableMoveObjects = new List<GameObject>();
        /// <summary>
        /// Spawned block cells; HideShootInfo destroys each one and empties the list.
        /// </summary>
        private readonly List<GameObject> _blockCells = new List<GameObject>();
        private Hex _prevHex = new Hex();
        /// <summary>
        /// _prevTo and _prevFrom remember the endpoints of the last FindPathAndShow call, so a
        /// repeat call with the same pair draws nothing new.
        /// </summary>
        private Hex _prevTo = new Hex();
        private Hex _prevFrom = new Hex();
        /// <summary>
        /// Has no initializer, so it must hold a list before HidePath or FindPathAndShow run, or
        /// they throw NullReferenceException.
        /// </summary>
        private List<GameObject> _pathObjects;
        public GameObject MapObjectPrefab;
        public GameObject UnitPrefab;
        public GameObject UnitSpritePrefab;
        public GameObject MoveAreaPrefab;
        public GameObject ControlAreaPrefab;
        public GameObject AttackAreaPrefab;
        public GameObject ShootAttackAreaPrefab;
        public GameObject BlockAreaPrefab;
        public Vector2 MapSize = new Vector2(4096f, 3072f);

        public Action<Unit> OnUnitInfoEvent;
        public Action<List<Card>> OnHandDeckEvent;

        public List<UnitSpriteController> Units;
        public List<MapObjectController> Objects;

        public Sprite[] Arrows;
        public Sprite[] ArrowsEnd;
        /// <summary>
        /// These three sizes set the grid step in HexToWorld: columns are 2 * HexR = 150 apart and
        /// rows HexH + HexS = 80 apart, with odd rows shifted right by HexR = 75.
        /// </summary>
        public static float HexS = 54;
        public static float HexH = 26;
        public static float HexR = 75;

        public DiceDropperController MyDropper;
        public DiceDropperController EnemyDropper;

        public CameraController GameCamera;
        public GameObject FlyTextPrefab;
        public Transform FlyTextRoot;
        public List<Card> Hand;
        public bool IsRoundStarted;
        private Pair<int, int> _dmg;
        /// <summary>
        /// _attackDice, _defenderDice, _attackerUnit, _defenderUnit and _damage describe the last
        /// fight; CheckAllActionsFinish credits moral from them and then resets them to null and
        /// zero.
        /// </summary>
        private Dice _attackDice;
        private Dice _defenderDice;
        private int _myMoralCount;
        public Action<int> OnMoralChange;
        private UnitSpriteController _attackerUnit;
        private UnitSpriteController _defenderUnit;
        private int _damage;

        public Transform TracerLineRoot;
        public Image TracerLine;
        public GameObject ShootInfo;
        public Text ShootLabel;

        public StartGameData GameData;

        public float ZoomSpeed = 150f;
        public float MaxZoom = 1.5f;
        public float MinZoom = 0.8f;

        public UnitSpriteController SelectedUnit { get; private set; }
        /// <summary>
        /// Each assignment, including the += in CheckAllActionsFinish, raises OnMoralChange with
        /// the new total, even when the value does not change.
        /// </summary>
        public int MyMoralCount
        {
            get { return _myMoralCount; }
            set
            {
                _myMoralCount = value;
                if (OnMoralChange != null)
                    OnMoralChange(_myMoralCount);
            }
        }

        public static GameMapController I { get; private set; }
        /// <summary>
        /// Arrow lookup for the middle of a path. The outer key is Utils.GetNewDirection(current,
        /// previous hex) and the inner key is Utils.GetNewDirection(current, next hex). Item1 is
        /// the sprite, and Item2 says whether to mirror it by a 180 degree turn on Y. A direction
        /// pair missing from the map throws KeyNotFoundException in FindPathAndShow.
        /// </summary>
        private Dictionary<int, Dictionary<int, Pair<Sprite, bool>>> _arrowMap;
        private Hex _lastDraggedHex;
        private bool _isDragged;
        /// <summary>
        /// True only while a unit is selected and it is not an enemy; with nothing selected it is
        /// false.
        /// </summary>
        public bool IsMyTurn { get { return ((SelectedUnit != null) && (!SelectedUnit.IsEnemy)); } }
        private Hex _lastClickedHex;

        public void StartBattle(StartGameData gameData)
        {
        }

        public void OnHandUpdate(List<Card> cards)
        {
        }

        public void ClearGameObjects()
        {
        }

        private void SetupObjects()
        {
        }

        private void SetupUnits()
        {
        }

        public void Start()
        {
        }

        private void OnRightClick(Vector3 position)
        {
        }

        private void UnitEffectRecalculate(Unit unit)
        {
        }

        private void MakePathArrows()
        {
        }

        public void Update()
        {
        }

        private bool IsAnyUnitBehindObject(MapObjectController mapObjectController)
        {
            return false;
        }

        private bool IsMyUnitBehindObject(MapObjectController mapObjectController)
        {
            return false;
        }

        /// <summary>
        /// Odd-row offset layout with Y growing down the screen. Example: hex (2, 3) gives x = 2 *
        /// 150 + 1 * 75 = 375 and y = -3 * 80 = -240, while hex (2, 2) gives x = 300 and y = -160.
        /// </summary>
        public static Vector3 HexToWorld(Hex hex, float z = 0)
        {
            return new Vector3
            {
                x = (hex.X * 2 * HexR) + ((Mathf.RoundToInt(hex.Y) & 1) * HexR),
                y = (-hex.Y) * (HexH + HexS),
                z = z
            };
        }
        public Hex WorldToHex(Vector2 world)
        {
            return new Hex();
        }


        private void ZoomMap(float zoom)
        {
        }

        /// <summary>
        /// Rounds the target to whole units and measures how much world space UiCam shows by
        /// projecting the corners of its pixel rect. If the view would cross ±GameCanvas.sizeDelta
        /// on either axis, it moves the center so that edge sits on the bound. Example: with a view
        /// 800 wide, maxX 1000 and newPos.x -700, left is -1100, so x becomes -1000 + 400 = -600. z
        /// is kept as given.
        /// </summary>
        public Vector3 CameraClampPosition(Vector3 newPos)
        {
            newPos = new Vector3(Mathf.Round(newPos.x), Mathf.Round(newPos.y), newPos.z);
            var minPoint = UiCam.ScreenToWorldPoint(new Vector2(UiCam.pixelRect.xMin, UiCam.pixelRect.yMin));
            minPoint = new Vector2(Mathf.Round(minPoint.x), Mathf.Round(minPoint.y));
            var maxPoint = UiCam.ScreenToWorldPoint(new Vector2(UiCam.pixelRect.xMax, UiCam.pixelRect.yMax));
            maxPoint = new Vector2(Mathf.Round(maxPoint.x), Mathf.Round(maxPoint.y));
            var w = Mathf.Abs(maxPoint.x - minPoint.x);
            var h = Mathf.Abs(maxPoint.y - minPoint.y);
            var left = newPos.x - (w * 0.5f);
            var right = newPos.x + (w * 0.5f);
            // up is the lower edge in world Y and down the upper one.
            var up = newPos.y - (h * 0.5f);
            var down = newPos.y + (h * 0.5f);
            float maxX = Mathf.Round(GameCanvas.sizeDelta.x);
            float maxY = Mathf.Round(GameCanvas.sizeDelta.y);
            if (left <= -maxX)
                newPos.x = -maxX + (w / 2);
            // When the view is wider than 2 * maxX, both this check and the left one fire, and
            // this one wins; the same holds for the two Y checks.
            if (right >= maxX)
                newPos.x = maxX - (w / 2);
            if (up <= -maxY)
                newPos.y = (h / 2) - maxY;
            if (down >= maxY)
                newPos.y = (-h / 2) + maxY;
            return newPos;
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }

        private void OnLeftClick(Vector3 position)
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
        }

        private void ShowTraceLine(UnitSpriteController selectedUnit, Unit unitData)
        {
        }

        private void HideTraceLine()
        {
        }

        /// <summary>
        /// Skips all work when from and to match the previous call; HidePath does not reset that
        /// pair, so only a call with a different pair redraws. Otherwise the old arrows are removed
        /// and one sprite is spawned under PathRoot for each track entry after the first.
        /// </summary>
        public void FindPathAndShow(Hex from, Hex to, int maxLength)
        {
            if ((from == _prevFrom) && (to == _prevTo))
                return;

            _prevFrom = from;
            _prevTo = to;
            HidePath();

            var track = FindPath(from, to, maxLength);
            for (int index = 0; index < track.Track.Count; index++)
            {
                // Entry 0 is the starting hex and gets no arrow.
                if (index <= 0)
                    continue;
                Hex current = track.Track[index].Hex;
                Vector3 world = HexToWorld(current);
                var pathHex = Instantiate(PathHexPrefab);
                pathHex.transform.SetParent(PathRoot);
                pathHex.transform.localScale = Vector3.one;
                pathHex.transform.localPosition = world;
                var spriteRenderer = pathHex.GetComponent<SpriteRenderer>();
                _pathObjects.Add(pathHex);
                // A middle arrow is used while another entry follows and that entry has no attack
                // action. Otherwise this hex gets an end arrow and the loop stops, so nothing past
                // the step before an attack is drawn.
                if ((((index + 1) < track.Track.Count) && (!track.Track[index + 1].HasAttackAction)))
                {
                    int dir = Utils.GetNewDirection(current, track.Track[index-1].Hex);
                    int nextDir = Utils.GetNewDirection(current, track.Track[index + 1].Hex);
                    spriteRenderer.sprite = _arrowMap[dir][nextDir].Item1;
                    if (_arrowMap[dir][nextDir].Item2)
                    {
                        spriteRenderer.transform.Rotate(0, 180, 0);
                    }
                }
                else
                {
                    // Here the direction is taken from the previous hex toward the current one,
                    // the reverse argument order of the middle case.
                    int dir = Utils.GetNewDirection(track.Track[index - 1].Hex, current);
                    // Six directions share three end sprites: 0, 1 and 2 reuse the sprites of 5, 4
                    // and 3, mirrored on Y. Any other value leaves the prefab's own sprite.
                    switch (dir)
                    {
                        case 0:
                            spriteRenderer.sprite = ArrowsEnd[2];
                            spriteRenderer.transform.Rotate(0, 180, 0);
                            break;
                        case 1:
                            spriteRenderer.sprite = ArrowsEnd[1];
                            spriteRenderer.transform.Rotate(0, 180, 0);
                            break;
                        case 2:
                            spriteRenderer.sprite = ArrowsEnd[0];
                            spriteRenderer.transform.Rotate(0, 180, 0);
                            break;
                        case 3:
                            spriteRenderer.sprite = ArrowsEnd[0];
                            break;
                        case 4:
                            spriteRenderer.sprite = ArrowsEnd[1];
                            break;
                        case 5:
                            spriteRenderer.sprite = ArrowsEnd[2];
                            break;
                    }



                    break;
                }

            }
        }

        /// <summary>
        /// Destroys every arrow spawned by FindPathAndShow; the cached endpoints stay.
        /// </summary>
        public void HidePath()
        {
            foreach (var pathObject in _pathObjects)
            {
                Destroy(pathObject);
            }
            _pathObjects.Clear();
        }

        internal PathTrack FindPath(Hex from, Hex to, int maxLength)
        {
            return new PathTrack();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        private Dictionary<Hex, int> MakeUnitMoveArea(Hex startPos, UnitSpriteController unit)
        {
            return new Dictionary<Hex, int>();
        }

        
        public bool IsHexInControlArea(Unit unit, Hex hex)
        {
            return true;
        }
        public bool IsHexInControlArea(Unit unit, CellData cell)
        {
            return true;            
        }

        public void HideAvalibleMove()
        {
        }


        /// <summary>
        /// Clears old markers first, then builds markers only for a selected unit of the local
        /// side. Area values 0, 1 and 2 pick the move, attack and control prefab; any other value
        /// spawns nothing and is skipped.
        /// </summary>
        public void UpdateSelectedUnitAvaliableMove()
        {
            HideAvalibleMove();
            if ((SelectedUnit == null) || (SelectedUnit.IsEnemy))
                return;
            var unitAvaliableArea = MakeUnitMoveArea(SelectedUnit.CurrentHex, SelectedUnit);
            foreach (var hexMove in unitAvaliableArea)
            {
                GameObject go = null;

                switch (hexMove.Value)
                {
                    case 0:
                        go = Instantiate(MoveAreaPrefab);
                        break;
                    case 1:
                        go = Instantiate(AttackAreaPrefab);
                        break;
                    case 2:
                        go = Instantiate(ControlAreaPrefab);
                        break;
                }
                if (go == null)
                    continue;

                go.transform.SetParent(MoveAreaRoot);
                go.transform.localPosition = HexToWorld(hexMove.Key);
                _avaliableMoveObjects.Add(go);
            }
        }

        /// <summary>
        /// Order matters: path, shoot info and trace line are hidden before the selection changes,
        /// and SelectedUnit is set to null before the old unit's UpdateBase, so it refreshes while
        /// no unit is selected. An id with no match leaves SelectedUnit null, and the update calls
        /// at the end then show nothing. Any exception is logged and not rethrown, so a failure can
        /// leave the selection half done.
        /// </summary>
        public void SelectUnit(string id)
        {
            try
            {
                IsUnitDragged = false;
                HidePath();
                HideShootInfo();
                HideTraceLine();
                if (SelectedUnit != null)
                {
                    var prevSelected = SelectedUnit;
                    SelectedUnit = null;
                    prevSelected.UpdateBase();
                }

                SelectedUnit = Units.FirstOrDefault(x => x.Data.UniqId == id);
                if (SelectedUnit != null)
                {
                    // Agility is reset first so AvaliableStepCount starts from the fresh value.
                    SelectedUnit.Data.ResetGameStat("Agility");
                    SelectedUnit.AvaliableStepCount = SelectedUnit.Data.GetGameStat("Agility");
                    SelectedUnit.UpdateBase();
                    GameCamera.MoveTo(HexToWorld(SelectedUnit.CurrentHex));
                }

                UpdateSelectedUnitAvaliableMove();
                UpdateRangeMapInfo();
                UpdateUnitQueue();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

       

        /// <summary>
        /// Marks enemy hexes the selected unit may shoot at. It returns without markers when no
        /// local ranged unit is selected, when an enemy is in its control zone, or while any Reload
        /// modifier is nonzero.
        /// </summary>
        public void UpdateRangeMapInfo()
        {
            HideShootInfo();
            if ((SelectedUnit == null) || (SelectedUnit.IsEnemy) || (!SelectedUnit.IsRange) || (SelectedUnit.HasEnemyInControlZone())
                || (SelectedUnit.Data.CalcModificatorsForStat("Reload") != 0))
                return;
            foreach (var unit in Units)
            {
                if (!unit.IsEnemy)
                    continue;
                // Non-fire shots are limited to dice count times RangeHexesForMinusCube hexes.
                // With 3 dice and a config value of 4 the limit is 12, so an enemy 13 hexes away
                // is skipped. When IsFireShoot is set, every enemy gets a marker.
                if (!SelectedUnit.Data.IsFireShoot)
                {
                    var diceCount = Map.GetDiceForRangeAttack(SelectedUnit.Data, unit.Data);
                    var maxShotRadius = (diceCount * Assets.Logic.LogicBushido.Data.Game.I.Config.RangeHexesForMinusCube);
                    var distance = MapData.GetDistanceBetweenHex(SelectedUnit.CurrentHex, unit.CurrentHex);
                    if (distance > maxShotRadius)
                        continue;
                }
                var go = Instantiate(ShootAttackAreaPrefab);
                go.transform.SetParent(MoveAreaRoot);
                go.transform.localPosition = HexToWorld(unit.CurrentHex);
                // Shoot markers go into the same list as the move markers.
                _avaliableMoveObjects.Add(go);
            }
        }

            public void UpdateDiceDiscountInfo(UnitSpriteController unit, UnitSpriteController target)
            {
            }

        private void UpdateUnitQueue()
        {
        }
        internal void DoUnitKick(string attackerUnitId, string defenderUnitId, Dice attackDice, Dice defenderDice, int damage)
        {

        }

        private void ShowFlyText()
        {

        }

        private Hex GetHexForDropDice(Hex hex, bool useLeftSearch)
        {
            return new Hex(0, 0);
        }

        /// <summary>
        /// Spawns a fly text under FlyTextRoot at the hex's position and starts it with the given
        /// delay; exceptions are logged and not passed to the caller.
        /// </summary>
        private void MakeFlyText(int value, Hex hex, ImageTypeE type, float delay)
        {
            try
            {
                var go = Instantiate(FlyTextPrefab);
                go.transform.SetParent(FlyTextRoot);
                var flyController = go.GetComponent<FlyTextController>();
                var pos = HexToWorld(hex);
                flyController.StartFly(pos, value, type, delay, false);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// True from StartWaitEndOfRound until CheckAllActionsFinish exits.
        /// </summary>
        public bool IsWaitingForEndRound { get; private set; }
        internal void StartWaitEndOfRound()
        {
            IsRoundStarted = false;
            IsWaitingForEndRound = true;
            StartCoroutine(CheckAllActionsFinish());

        }

        /// <summary>
        /// After a 0.25 s pause, it checks at the end of each frame whether every unit is idle and
        /// not moving. Once they are, it credits moral; if damage is pending, it shows the fly
        /// text, clears the fight fields and loops again. The loop ends only on a pass with no
        /// damage pending and no FlyTextController left in the scene. Example: after a hit, one
        /// pass shows the text, later passes wait while it exists, and the first pass after it is
        /// gone exits.
        /// </summary>
        private IEnumerator CheckAllActionsFinish()
        {
            yield return new WaitForSeconds(0.25f);
            Wait = false;
            do
            {
                yield return new WaitForEndOfFrame();
                foreach (var unitController in Units)
                {
                    // Null entries are skipped so a destroyed unit does not hold the round open.
                    if (unitController == null)
                        continue;
                    if (unitController.IsIdleAnimation() && !unitController.IsMove)
                        Wait = false;
                    else
                    {
                        Wait = true;
                        break;
                    }
                }
                if (Wait)
                    continue;
                // Moral from dice is credited only to the local side, and only once, because the
                // fields are cleared right after they are credited.
                if ((_attackerUnit != null) && (!_attackerUnit.IsEnemy) && (_attackDice != null) && (_attackDice.Moral > 0))
                    MyMoralCount += _attackDice.Moral;
                if ((_defenderUnit != null) && (!_defenderUnit.IsEnemy) && (_defenderDice != null) && (_defenderDice.Moral > 0))
                    MyMoralCount += _defenderDice.Moral;
                if (_damage != 0)
                {
                    ShowFlyText();
                    _attackDice = null;
                    _defenderDice = null;
                    _attackerUnit = null;
                    _defenderUnit = null;
                    _damage = 0;
                }
                else
                {
                    _attackDice = null;
                    _defenderDice = null;
                    _attackerUnit = null;
                    _defenderUnit = null;
                    if (FindObjectOfType<FlyTextController>() == null)
                    {
                        Wait = false;
                        break;
                    }
                }
                Wait = true;
            } while (Wait);
            IsWaitingForEndRound = false;
        }





        /// <summary>
        /// Written by CheckAllActionsFinish; while true, its loop keeps waiting.
        /// </summary>
        public bool Wait = false;

        /// <summary>
        /// Drops the map and game data and deactivates this object; Unity stops the coroutines of a
        /// deactivated object, so a running CheckAllActionsFinish does not resume.
        /// </summary>
        internal void FinishGame(bool isMyWin)
        {
            ClearGameObjects();
            GameData = null;
            Map = null;
            gameObject.SetActive(false);
        }
     
        /// <summary>
        /// Applies a state update to the unit with the given id; an unknown id is ignored. The
        /// modifier dictionary is assigned as given, not merged.
        /// </summary>
        internal void OnUpdateUnitData(string unitUniqId, Dictionary<string, UnitModificatorData> modifs, Dictionary<string, int> stats, Unit.ApplyedAbilityes abilityes)
        {

            try
            {
                var unit = Units.FirstOrDefault(x=>x.Data.UniqId == unitUniqId);
                if (unit == null)
                    return;

                unit.Data.Modificators = modifs;
                unit.Data.SyncInGameStats(stats);
                unit.UpdateModificators();

                // The buff marker shows only when at least one applied ability is listed.
                if ((abilityes.ApplyedAbilities != null) && (abilityes.ApplyedAbilities.Count > 0))
                {
                    unit.Data.SetApplyedAbility(abilityes);
                    unit.ShowHaveBuff(true);
                }
                else
                    unit.ShowHaveBuff(false);

                // A unit still playing a Reload animation returns to idle once its Reload
                // modifiers sum to zero. If it is the selected unit, the range markers are
                // rebuilt, because UpdateRangeMapInfo shows none while Reload is nonzero.
                if (unit.CurrenAnimationName.Contains("Reload") && (unit.Data.CalcModificatorsForStat("Reload") == 0))
                {
                    unit.DoIdle();
                    if ((SelectedUnit != null) && (unit.Data.UniqId == SelectedUnit.Data.UniqId))
                    {
                        UpdateRangeMapInfo();
                    }
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        internal void DoUnitShoot(string attackerUnitShootId, string deffenderUnitShootId, Dice dice, int shootDamage)
        {

        }

        internal void DoUnitShootMiss(string attackerUnitShootMissId, string deffenderUnitShootMissId, Dice dice)
        {
        }


        /// <summary>
        /// Places the label 75 units above the hex center and shows the distance, in white when the
        /// shot is possible and red when not.
        /// </summary>
        public void ShowShootInfo(UnitSpriteController unit, int distance, bool avaliable)
        {
            Vector3 pos = HexToWorld(unit.CurrentHex);
            pos.y += 75;
            ShootInfo.transform.localPosition = pos;
            ShootInfo.SetActive(true);
            ShootLabel.text = distance.ToString();
            ShootLabel.color = avaliable ? Color.white : Color.red;
        }

        /// <summary>
        /// Hides the label and the dice discount info on every map object and unit, turns off each
        /// object's ValidBlock, and destroys all block cells. Objects and Units must not be null.
        /// </summary>
        public void HideShootInfo()
        {
            ShootInfo.SetActive(false);
            foreach (var mapObjectController in Objects)
            {
                mapObjectController.HideDiceDiscountInfo();
                mapObjectController.ValidBlock.SetActive(false);
            }
            foreach(var unitObjectController in Units)
                unitObjectController.HideDiceDiscountInfo();
            foreach (var blockGO in _blockCells)
            {
                Destroy(blockGO);
            }
            _blockCells.Clear();
        }

        /// <summary>
        /// An unknown id is ignored.
        /// </summary>
        internal void DoUnitReload(string reloadedUnitId)
        {
            var unit = Units.FirstOrDefault(x => x.Data.UniqId == reloadedUnitId);
            if (unit != null)
                unit.DoReload();
        }
        
    }
}
