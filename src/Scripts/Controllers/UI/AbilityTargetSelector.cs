/*
 * Lets the player aim a card ability on the hex map and sends the resulting action. ShowTargets is
 * the entry point: PrepareParams builds action parameters for the selected unit, then the card's
 * target type decides between three paths. It either highlights reachable hexes and waits for
 * clicks, only marks affected units, or sends at once. While _isNeedSelect is set, left clicks go
 * to TryToSelectTarget, which needs two clicks on the same target: the first previews, the second
 * fills in par and sends either a UseCard action or, for melee cards, a move that carries the
 * card. A right click, the card-used and cancel events, and a new round each clear the markers and
 * end selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.AbilityTargeters;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionUseCard;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers.UI;
using UnityEngine;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Scripts.Controllers.UI
{
    public class AbilityTargetSelector : ViewController
    {
        /// <summary>
        /// True only after ShowAvailableTargets has set up a selection. It gates both OnLeftClick
        /// and CancelUseCard.
        /// </summary>
        private bool _isNeedSelect;

        private GameObject _currentCardGO;
        /// <summary>
        /// Marker objects spawned on empty reachable hexes; HideAvalibleGrid destroys them.
        /// </summary>
        private List<GameObject> _availableZoneGameObjects;
        /// <summary>
        /// Hexes the ability may target, set by ShowAvailableTargets and checked on every click. It
        /// is null until the first selection.
        /// </summary>
        private List<Hex> _currentAvailableHexs;
        /// <summary>
        /// Action parameters for the card in progress. PrepareParams builds them, TryToSelectTarget
        /// adds the target, and UseCard or the move action sends them.
        /// </summary>
        private UseCardActionParams par;

        public GameObject SelectAvailablePrefab;
        public static AbilityTargetSelector I;

        /// <summary>
        /// Pending first click of the two-click confirm; a second click on the same unit or hex
        /// sends the card. ShowTargets clears both, so a new card never confirms on a single click.
        /// </summary>
        private Unit _firstClickOnUnit;
        private Hex _firstClickOnHex;

        private void Start()
        {
            I = this;
            _availableZoneGameObjects = new List<GameObject>();
            // These subscriptions tie the cleanup methods to game events, so markers also go when
            // a card is used, a use is cancelled elsewhere, or a round starts.
            GameEventHolder.Instance.OnCardUseEvent += CardIsUsed;
            GameEventHolder.Instance.OnCancelCardUseEvent += CancelUse;
            GameEventHolder.Instance.OnNewRoundStart += OnNewRound;
        }

        /// <summary>
        /// Same as ShowTargets with selectTarget set.
        /// </summary>
        public void SelectTarget(Card card, GameObject cardGO)
        {
            ShowTargets(card, cardGO, true);
        }


        /// <summary>
        /// Each method here catches and logs exceptions without rethrowing, so a failure part way
        /// leaves the selection state as it stood at that point.
        /// </summary>
        public void ShowTargets(Card card, GameObject cardGO, bool selectTarget = false)
        {
            try
            {
                _firstClickOnUnit = null;
                _firstClickOnHex = null;

                PrepareParams(card, cardGO);
                // No-target cards skip selection. With selectTarget they are sent at once;
                // without it only the affected units are highlighted.
                if (Game.I.Config.Cards[card.StaticId].CardTargetType != CardTargetType.NoTargetSelect)
                {
                    // For a targeted card, only the call without selectTarget enters target
                    // selection. With selectTarget, it just plays the card animation and changes
                    // no state.
                    if (!selectTarget)
                    {
                        ShowAvailableTargets(card);
                    }
                    else
                    {
                        _currentCardGO.GetComponent<OneCardController>().PlayCardAnimation(true);
                    }
                }
                else
                {
                    if (selectTarget)
                    {
                        PlayCardRaysController.Instance.ShowAnimation();
                        UseCard();
                    }
                    else
                    {
                        ShowAvailableGridByTargetType(Game.I.Config.Cards[card.StaticId]);
                    }
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }

        }

        /// <summary>
        /// Stores the card object and starts a fresh par holding the acting unit's id, this
        /// player's id and the card. Targets are filled in later by TryToSelectTarget.
        /// </summary>
        private void PrepareParams(Card card, GameObject cardGO)
        {
            try
            {
                par = new UseCardActionParams();

                _currentCardGO = cardGO;


                par.abilityData = new AbilityData();
                par.abilityData.UnitUniqId = SelectedUnit.UniqId;
                par.abilityData.UserId = GameState.Instance.MyId;

                par.card = card;


            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }


        private void ShowAvailableTargets(Card card)
        {
            try
            {
                // CancelUseCard checks for this TargetSelect state before it acts.
                GameState.Instance.State = GameState.States.TargetSelect;
                MapViewController.I.HideAllServiceInfo();
                MapViewController.I.HideAvalibleMove();

                var abilityTargeter = AbilityTargeterFactory.GetAvailableHexGetter(Game.I.Config.Cards[card.StaticId].AbilityType);

                // A confused unit gets an empty target list unless its ability is in
                // AbilitiesNotAttack. With no hexes, every click is rejected and only a cancel
                // ends the selection.
                if (SelectedUnit.Data.IsUnitConfused() && Game.I.Config.AbilitiesNotAttack.All(x => x != Game.I.Config.Cards[card.StaticId].AbilityType))
                {
                    _currentAvailableHexs = new List<Hex>();
                }
                else
                {
                    // The targeter chosen by ability type computes the hexes from the acting
                    // unit's position.
                    _currentAvailableHexs = abilityTargeter.GetAvailableHexs(SelectedUnit.CurrentHex);

                }
                ShowAvailableGrid();
                _isNeedSelect = true;



            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
        private void ShowAvailableGrid()
        {
            try
            {
                // For the card with this id and hex targeting, nothing is drawn, though the hex
                // list is still kept for checking clicks.
                if (Game.I.Config.Cards[par.card.StaticId].CardTargetType == CardTargetType.Hex && par.card.StaticId.Equals("tokenboiler"))
                {
                    return;
                }

                foreach (var hex in _currentAvailableHexs)
                {
                    // Occupied hexes show enemy or ally info instead of a marker. Only empty hexes
                    // get a prefab instance, placed under the move area at the hex's world point.
                    if (GameState.Instance.DynamycMap.IsUnitOnHex(hex))
                    {



                        if (SelectedUnit.Data.IsEnemy(GameState.Instance.DynamycMap.GetUnitOnHex(hex)))
                        {
                            MapViewController.I.ShowShootObjectInfo(hex, HexInfoType.CardEnemy);
                        }
                        else
                        {
                            MapViewController.I.ShowShootObjectInfo(hex, HexInfoType.CardAlly);
                        }
                    }
                    else
                    {
                        var go = Instantiate(SelectAvailablePrefab);
                        go.transform.SetParent(MapViewController.I.MoveAreaRoot);
                        go.transform.localPosition = HexToWorld(hex);
                        _availableZoneGameObjects.Add(go);
                    }
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
        private void ShowAvailableGridByTargetType(CardStatic cardStatic)
        {
            try
            {
                // Marks which units a no-target card affects. Current marks the acting unit, All
                // marks every unit, AllAlies marks those of the acting unit's owner, and AllEnemy
                // marks those hostile to it. Other values draw nothing.
                switch (cardStatic.VisualTarget)
                {
                    case CardTargetVisualType.Current:
                        {
                            MapViewController.I.ShowShootObjectInfo(SelectedUnit.CurrentHex, HexInfoType.CardAll);
                            break;
                        }
                    case CardTargetVisualType.All:
                        {
                            foreach (var hex in GameState.Instance.DynamycMap.GetAllUnitHex())
                            {
                                MapViewController.I.ShowShootObjectInfo(hex, HexInfoType.CardAll);
                            }
                            break;
                        }
                    case CardTargetVisualType.AllAlies:
                        {
                            foreach (var unit in GameState.Instance.DynamycMap.GetAllyUnit(SelectedUnit.Data.OwnerId))
                            {
                                MapViewController.I.ShowShootObjectInfo(GameState.Instance.DynamycMap.GetUnitHex(unit), HexInfoType.CardAlly);
                            }
                            break;
                        }
                    case CardTargetVisualType.AllEnemy:
                        {
                            foreach (var hex in GameState.Instance.DynamycMap.GetAllUnitHex())
                            {
                                if (SelectedUnit.Data.IsEnemy(GameState.Instance.DynamycMap.GetUnitOnHex(hex)))
                                {
                                    MapViewController.I.ShowShootObjectInfo(hex, HexInfoType.CardEnemy);
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
        public List<Hex> GetAvailableHexs()
        {
            // Returns a copy so callers cannot change the list that clicks are checked against.
            // ShowAvailableTargets must have run first, because the List constructor throws on a
            // null source.
            return new List<Hex>(_currentAvailableHexs);
        }
        private void HideAvalibleGrid()
        {
            // Destroys the markers from ShowAvailableGrid; unit info overlays are cleared
            // separately through HideAllServiceInfo.
            foreach (var go in _availableZoneGameObjects)
            {
                Destroy(go);
            }
        }


        private void UseCard()
        {
            try
            {
                // Plays the card animation and then sends par as filled so far. For Hex and Range
                // cards, the target is set just before this call.
                _currentCardGO.GetComponent<OneCardController>().PlayCardAnimation(false);
                GameState.Instance.ActionSender.SendAction(ActionType.UseCard, par);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        protected override void OnLeftClick(Vector3 position)
        {
            try
            {
                if (_isNeedSelect)
                {
                    TryToSelectTarget(position);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }


        }
        protected override void OnRightClick(Vector3 position)
        {
            CancelUseCard();
        }
        public void CancelUseCard()
        {
            try
            {
                // Right clicks outside TargetSelect do nothing, so they leave normal movement
                // alone.
                if (GameState.Instance.State != GameState.States.TargetSelect)
                {
                    return;
                }


                if (_isNeedSelect)
                {
                    // Queues a refresh of the unit's move area, which ShowAvailableTargets hid.
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
                    CancelUse();
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Also handles OnCancelCardUseEvent; the card argument is unused. It ends selection, sets
        /// MyRound or EnemyRound by whose turn it is, and shows the card object again if one was
        /// prepared.
        /// </summary>
        public void CancelUse(Card card = null)
        {
            try
            {
                HideAvalibleGrid();
                MapViewController.I.HideAllServiceInfo();
                if (GameState.Instance.CurrentRoom.IsMyTurn())
                {
                    GameState.Instance.State = GameState.States.MyRound;
                }
                else
                {
                    GameState.Instance.State = GameState.States.EnemyRound;
                }

                if (_currentCardGO != null)
                {
                    _currentCardGO.SetActive(true);
                }
                _isNeedSelect = false;
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// At a new round, the markers go and selection ends, but the game state is left alone.
        /// </summary>
        private void OnNewRound()
        {
            try
            {
                HideAvalibleGrid();
                _isNeedSelect = false;
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Runs when a card is used. It clears markers, shows the selected unit's moves again and
        /// restores the round state by turn.
        /// </summary>
        private void CardIsUsed(Card obj)
        {
            try
            {
                HideAvalibleGrid();
                MapViewController.I.ShowSelectedUnitAvailableMove();
                if (GameState.Instance.CurrentRoom.IsMyTurn())
                {
                    GameState.Instance.State = GameState.States.MyRound;
                }
                else
                {
                    GameState.Instance.State = GameState.States.EnemyRound;
                }
                _isNeedSelect = false;
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private void TryToSelectTarget(UnityEngine.Vector3 position)
        {
            var hex = WorldToHex(position);
            if (Map == null)
                return;
            var unit = DynamycMap.GetUnitOnHex(hex);

            // Non-Hex cards need a unit under the click, while Hex cards need the clicked hex to
            // be in the available list.
            var type = Game.I.Config.Cards[par.card.StaticId].CardTargetType;
            if (type != CardTargetType.Hex && unit == null)
                return;

            var abilityTargeter = AbilityTargeterFactory.GetAvailableHexGetter(Game.I.Config.Cards[par.card.StaticId].AbilityType);
            if (type == CardTargetType.Hex && _currentAvailableHexs.All(x => x != hex))
                return;
            // A click on a unit outside the available hexes resets the pending confirm and marks
            // that unit as not valid. For standard range abilities, if the acting unit has no
            // enemy in its control zone and the clicked unit is an enemy, the line to it is traced
            // and the first no-shoot cell on it is shown.
            if (type != CardTargetType.Hex && _currentAvailableHexs.All(x => x != GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId)))
            {
                _firstClickOnUnit = null;
                MapViewController.I.ConfirmOnUnit(unit.UniqId, UnitConfirmType.@not);
                if (abilityTargeter is StandartRangeHexTargeter)
                {
                    if (!SelectedUnit.Data.HasEnemyInControlZone())
                    {
                        if (unit.IsEnemy(SelectedUnit.Data))
                        {
                            var toTrace = MapData.Line(SelectedUnit.CurrentHex, DynamycMap.GetUnitHex(unit));
                            if (toTrace.Any(x => DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(DynamycMap.GetCell(x))))
                            {
                                var blockCel = toTrace.First(x => DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(DynamycMap.GetCell(x)));
                                MapViewController.I.ShowTraceLine(SelectedUnit, blockCel);
                                MapViewController.I.ShowShootBlockInfo(blockCel);
                            }
                        }
                    }

                }
                return;
            }
            switch (type)
            {
                case CardTargetType.Hex:
                    // The first click on a new hex previews it with a trace line and a target
                    // marker. Clicking the same hex again stores it as TargetCell and sends.
                    if (_firstClickOnHex != hex)
                    {
                        _firstClickOnHex = hex;
                        MapViewController.I.ShowTraceLine(SelectedUnit, hex, true);
                        MapViewController.I.RemoveTargetHexes();
                        MapViewController.I.SetTargetHex(hex);
                    }
                    else
                    {
                        par.abilityData.TargetCell = hex;
                        UseCard();
                    }
                    break;
                case CardTargetType.Range:

                    // The first click marks the unit as the card target and, for standard range
                    // abilities, draws the trace line. A second click on the same unit sends with
                    // it as the target.
                    if (_firstClickOnUnit != unit)
                    {
                        _firstClickOnUnit = unit;
                        MapViewController.I.ConfirmOnUnit(unit.UniqId, UnitConfirmType.card);
                        if (abilityTargeter is StandartRangeHexTargeter)
                        {
                            MapViewController.I.HideShotBlockInfo();
                            MapViewController.I.ShowTraceLine(SelectedUnit, hex);
                        }
                    }
                    else
                    {
                        MapViewController.I.DeselectUnitConfirmation();
                        // Targeting an enemy moves the state from TargetSelect to MyRound before
                        // sending.
                        if (unit.IsEnemy(SelectedUnit.Data))
                        {
                            GameState.Instance.State = GameState.States.MyRound;
                        }

                        par.abilityData.TargetUnitUniqId = unit.UniqId;
                        // Battering ram also takes the second-to-last cell of a path of up to 5
                        // from the acting unit to the target. For a four-cell path that is index
                        // 2; a path of one cell or none leaves TargetCell unset.
                        if (Game.I.Config.Cards[par.card.StaticId].AbilityType == AbilityType.BatteringRam)
                        {
                            var path = MapViewController.I.FindCellDataPath(GameState.Instance.DynamycMap.GetUnitHex(SelectedUnit.UniqId), GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId), 5);
                            if (path.Count > 1)
                            {
                                par.abilityData.TargetCell = path[path.Count - 2].Hex;
                            }
                        }

                        UseCard();
                    }

                    break;
                case CardTargetType.MeleeEnemy:
                    // The first click previews the path to the enemy, limited by the unit's
                    // Agility.
                    if (_firstClickOnUnit != unit)
                    {
                        _firstClickOnUnit = unit;
                        MapViewController.I.ConfirmOnUnit(unit.UniqId, UnitConfirmType.card);
                        MapViewController.I.FindPathAndShow(SelectedUnit.CurrentHex, hex, SelectedUnit.Data.GetGameStat("Agility"));
                    }
                    else
                    {
                        MapViewController.I.DeselectUnitConfirmation();
                        // Confirming is refused on the unit's own hex, on a hex outside the
                        // available move area, or when the path is empty or too long.
                        if (hex.X == SelectedUnit.CurrentHex.X && hex.Y == SelectedUnit.CurrentHex.Y)
                        {
                            return;
                        }
                        if (!GameState.Instance.CurrentRoom.IsHexInAvailableMove(hex))
                        {
                            return;
                        }
                        var path = MapViewController.I.FindPath(SelectedUnit.CurrentHex, hex, SelectedUnit.GetGameStat("Agility"));
                        // Track.Count - 1 is compared with Agility. With Agility 3, a five-cell
                        // track gives 4 and is refused, while a four-cell track gives 3 and
                        // passes.
                        if (path.Track.Count <= 0 || path.Track.Count - 1 > SelectedUnit.GetGameStat("Agility"))
                        {
                            return;
                        }
                        if (unit.IsEnemy(SelectedUnit.Data))
                        {
                            GameState.Instance.State = GameState.States.MyRound;
                        }
                        par.abilityData.TargetUnitUniqId = unit.UniqId;

                        // The card parameters ride inside the move action, so the move and the
                        // card go as one action rather than through UseCard. Here the card
                        // animation plays after sending.
                        var act = new MoveActionParams
                        {
                            OwnerId = Assets.Logic.LogicBushido.Core.GameState.Instance.MyId,
                            Path = path,
                            UnitUniqId = Assets.Logic.LogicBushido.Core.GameState.Instance.CurrentRoom.SelectedUnit,
                            UseCardParams = par
                        };
                        GameState.Instance.ActionSender.SendAction(ActionType.UnitMove, act);
                        _currentCardGO.GetComponent<OneCardController>().PlayCardAnimation(false);
                    }



                    break;
            }

        }
    }
}
