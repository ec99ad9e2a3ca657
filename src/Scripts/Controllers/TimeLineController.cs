/*
 * Keeps a horizontal turn-order strip in step with the current room's unit queue. UpdateTimeLine
 * copies the first queue entries, capped by _maxCountUnitOnTimeLine, and builds the strip on first
 * use. On later calls it runs a fixed sequence: drop containers marked -1, mark and animate out
 * units that left or became current, slide the rest to new slots, spawn units for empty slots,
 * resize the background and place the round separator. Queue index 0 is the current unit, shown in
 * the separate CurrentUnit panel, so strip slots start at 1. A slot's x is pos * w - w / 2, where
 * w is the prefab width times ScaleToSmallPref.
 */
namespace Assets.Scripts.Controllers
{
    using System;
    using UnityEngine;
    using UI;
    using UnityEngine.UI;
    using DG.Tweening;
    using System.Collections.Generic;
    using System.Linq;
    using Logic.LogicBushido.Data.Units;
    using Logic.LogicBushido.Core;

    public class TimeLineController : ViewController
    {
        public GameObject CurrentUnit;
        public CanvasScaler ScalerUI;
        /// <summary>
        /// Assigned in Awake, so it holds whichever instance woke last.
        /// </summary>
        public static TimeLineController Instance { get; private set; }
        public int MaxUnitCountOnTimeline = 5;

        [Header("Current Unit Parameters")]
        public Text ToughnessText;
        public Text ArmourText;
        public Text AgillityText;
        public Text DiceBuffText;
        public GameObject Holder;
        
        public float ScaleToSmallPref = 0.55f;
        public GameObject UnitPrefab;
        public Transform SeparatorRoot;
        public Transform TimeLineRoot;
        public RectTransform Back;
        public Transform LineEnd;

        [HideInInspector]
        public int CountUnitOnTimeLine;

        /// <summary>
        /// Snapshot of the leading queue ids; the same id may appear more than once, which
        /// MoveAllUnit handles.
        /// </summary>
        private List<string> _unitsQueue = new List<string>();
        private List<UnitContainer> _timeLineUnits = new List<UnitContainer>();
        /// <summary>
        /// A value of -1 means not yet measured; AddUnitToTimeLine reads the real value from the
        /// first instantiated prefab's RectTransform.
        /// </summary>
        private float _prefWidth = -1;
        /// <summary>
        /// Effective cap, switched by ToggleFullTimeLine between MaxUnitCountOnTimeline and a value
        /// derived from screen width.
        /// </summary>
        private int _maxCountUnitOnTimeLine;
        private bool _toggle;

        private void Awake()
        {
            Instance = this;
            _maxCountUnitOnTimeLine = MaxUnitCountOnTimeline;
        }

        //Method for update all parameters in TimeLineController
        public void UpdateTimeLine()
        {
            try
            {
                if (GameState.Instance.CurrentRoom == null)
                    return;

                // Example: a queue of 8 with a cap of 5 gives 5, and a queue of 3 gives 3. An
                // empty queue returns below and leaves the strip untouched.
                CountUnitOnTimeLine = GameState.Instance.CurrentRoom.UnitsQueue.Count >= _maxCountUnitOnTimeLine
                    ? _maxCountUnitOnTimeLine
                    : GameState.Instance.CurrentRoom.UnitsQueue.Count;

                if (CountUnitOnTimeLine == 0)
                    return;

                // GetRange returns a new list, so later changes to the room queue reach
                // _unitsQueue only on the next call.
                _unitsQueue = GameState.Instance.CurrentRoom.UnitsQueue.GetRange(0, CountUnitOnTimeLine);

                //Initialization. When first open game and TimeLine is empty
                if (_timeLineUnits.Count == 0)
                {
                    UpdateCurrentUnit();
                    InitTimeLine();
                    return;
                }

                // Containers marked -1 by the previous DeleteNotQueueUnit are removed here, one
                // update later, which gives their fade or fly-out tweens time to run. FindAll
                // returns a separate list, so removing from _timeLineUnits inside this loop is
                // allowed.
                foreach (var container in _timeLineUnits.FindAll(x => x.Position == -1))
                {
                    if (container.Element != null)
                        UnityEngine.Object.Destroy(container.Element);

                    _timeLineUnits.Remove(container);
                }

                DeleteNotQueueUnit();

                //Move all units to their new positions
                MoveAllUnit();

                //Method for add New Unit to the end of Queue
                AddNewUnits();

                //Transit to method SetSize()
                SetSize(true);

                SetSeparatorPosition();
            }
            catch (Exception err)
            {
                // Each step catches its own exceptions and logs them through GameState's logger,
                // so a failure ends only that step.
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        //Method for delete Units to Queue and update position information
        public void DeleteNotQueueUnit()
        {
            try
            {
                var isHaveCurrentUnit = false;
                
                UpdateCurrentUnit();

                // A unit no longer in the queue fades out. The first container whose id matches
                // the new queue head flies to local (-123, -51) while scaling up to 1. Both cases
                // are marked -1, so MoveAllUnit and AddNewUnits ignore them and the next
                // UpdateTimeLine removes them.
                for (var i = 0; i < _timeLineUnits.Count; i++)
                {
                    var container = _timeLineUnits[i];
                    if (!_unitsQueue.Contains(container.UnitId))
                    {
                        container.Position = -1;

                        container.Element.GetComponent<CanvasGroup>().DOFade(0, 0.4f)
                            .OnComplete(() =>
                            {
                                Destroy(container.Element);
                            });
                    }
                    else if (_unitsQueue.First() == container.UnitId && !isHaveCurrentUnit)
                    {
                        // The flag lets only one container be treated as the new head, even when
                        // the head's id appears again further down the strip.
                        isHaveCurrentUnit = true;
                        container.Position = -1;

                        container.Element.transform.DOLocalMove(new Vector2(-123, -51), 0.4f);
                        container.Element.transform.DOScale(new Vector3(1, 1, 1), 0.4f)
                            .OnComplete(() =>
                            {
                                Destroy(container.Element);
                            });
                    }
                }
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        //Method for move AllUnit to required position
        public void MoveAllUnit()
        {
            try
            {
                // dictPos maps an id to the queue index from which its next occurrence is
                // searched, so repeated ids take successive slots in container order.
                var dictPos = new Dictionary<string,int>();

                for (var i = 0; i < _timeLineUnits.Count; i++)
                {
                    if (_timeLineUnits[i].Position == -1)
                    {
                        // A container promoted to current holds index 0, so the search for later
                        // copies of its id starts at 1.
                        if (_unitsQueue.IndexOf(_timeLineUnits[i].UnitId) == 0)
                            dictPos.Add(_timeLineUnits[i].UnitId, 1);
                    }
                    else
                    {
                        var unitId = _timeLineUnits[i].UnitId;
                        int pos = -1;
                        if(dictPos.ContainsKey(unitId))
                        {
                            // Example: with queue [A, B, A], the promoted A records A→1, so the
                            // next A container finds index 2 and records 3.
                            pos = _unitsQueue.IndexOf(unitId, dictPos[unitId]);
                            dictPos[unitId] = pos + 1;
                        }
                        else
                        {
                            pos = _unitsQueue.IndexOf(unitId);
                            dictPos.Add(unitId, pos + 1);
                            // A first occurrence at index 0 belongs to the CurrentUnit panel and
                            // is not moved, but its entry still advances the search to 1.
                            if (pos == 0) //skip current unit
                                continue;
                        }
                        // pos -1 means no further occurrence in the queue; such a container keeps
                        // its old Position and place.
                        if (pos == -1)
                            continue;

                        var container = _timeLineUnits[i];
                        container.Position = pos;
                        // Example: with a prefab width of 200, w = 200 * 0.55 = 110, so pos 2 goes
                        // to 2 * 110 - 55 = 165.
                        container.Element.transform.DOLocalMoveX(pos * (_prefWidth * ScaleToSmallPref) - _prefWidth * ScaleToSmallPref / 2f, 0.4f);
                    }
                }
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        //Method for Add New Unit to the Queue
        public void AddNewUnits()
        {
            try
            {
                // This relies on MoveAllUnit having already updated Position. Each slot from 1 to
                // Count - 1 that has no container gets a new unit that drops in from above. A
                // missing or dead unit leaves its slot empty.
                for (var i = 1; i < _unitsQueue.Count; ++i)
                {
                    var container = _timeLineUnits.Find(x=>x.Position == i);
                    if (container == null)
                    {
                        var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_unitsQueue[i]);
                        if (unit == null || !unit.IsLive)
                            continue;

                        AddUnitToTimeLine(unit, i, true);
                    }
                }
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }
        
        public void SetSeparatorPosition()
        {
            try
            {
                // sepPos is the strip slot where the round ends, one less than the queue position
                // returned by GetEndRoundPositionInQueue. The separator is shown only when that
                // slot falls within the displayed count.
                var sepPos = GameState.Instance.CurrentRoom.GetEndRoundPositionInQueue() - 1;
                SeparatorRoot.gameObject.SetActive(CountUnitOnTimeLine > sepPos);

                if (CountUnitOnTimeLine <= sepPos)
                    return;

                // Completing any earlier separator tween first keeps an older move from fighting
                // the new one.
                SeparatorRoot.DOKill(true);
                
                // Same slot formula as the units, shifted 50 to the right.
                var xPos = sepPos * (_prefWidth * ScaleToSmallPref) - _prefWidth * ScaleToSmallPref / 2f + 50;

                // When the separator lands on the last displayed slot it fades out, jumps into
                // place and fades back in, instead of sliding.
                if (sepPos != CountUnitOnTimeLine - 1)
                    SeparatorRoot.DOLocalMoveX(xPos, 0.4f);
                else
                {
                    var img = SeparatorRoot.GetComponent<UnityEngine.UI.Image>();
                    img.DOFade(0, 0.2f)
                        .OnComplete(()=>
                        {
                            SeparatorRoot.localPosition = new Vector2(xPos, SeparatorRoot.localPosition.y);
                            img.DOFade(1, 0.2f);
                        });
                }
                
                // Moving it to the end of its parent's children makes UI draw it over its
                // siblings.
                SeparatorRoot.SetAsLastSibling();
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        //Method for initialize TimeLine
        public void InitTimeLine()
        {
            try
            {
                //Open holder
                Holder.SetActive(true);

                // Starts at 1 because index 0 is shown in the CurrentUnit panel; these first units
                // are placed without animation.
                for (int i = 1; i < CountUnitOnTimeLine; i++)
                {
                    var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_unitsQueue[i]);
                    if (unit == null || !unit.IsLive)
                        continue;

                    AddUnitToTimeLine(unit, i);
                }

                //Set Size for Back
                SetSize();
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        //Method for set TimeLine Position and Back Size
        public void SetSize(bool useAnim = false)
        {
            try
            {               
                // The background spans Count - 1 slots; for example, 5 queued ids with w = 110
                // give a width of 440. LineEnd is then placed at Back.x plus that width.
                float backWidth = _prefWidth * ScaleToSmallPref * (_unitsQueue.Count - 1);
                if (useAnim)
                {
                    Back.DOSizeDelta(new Vector2(backWidth, Back.sizeDelta.y), 0.4f);
                    LineEnd.DOLocalMoveX(Back.localPosition.x + backWidth, 0.4f);
                }
                else
                {
                    Back.sizeDelta = new Vector2(backWidth, Back.sizeDelta.y);
                    LineEnd.localPosition = new Vector3(Back.localPosition.x + backWidth, LineEnd.localPosition.y, LineEnd.localPosition.z);
                }
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        //Method for add Unit to TimeLine
        public void AddUnitToTimeLine(Unit unit, int numPosition, bool useAnimation = false)
        {
            try
            {
                //Create GameObject and set parent for it
                GameObject obj = Instantiate(UnitPrefab);
                obj.transform.SetParent(TimeLineRoot, false);

                // The first prefab's unscaled width becomes _prefWidth for every later layout
                // calculation.
                if (_prefWidth < 0)
                    _prefWidth = obj.GetComponent<RectTransform>().sizeDelta.x;

                //Scale GameObject
                obj.transform.localScale = new Vector3(ScaleToSmallPref, ScaleToSmallPref, 1f);

                //Init information in GameObject
                obj.GetComponent<UI.TimeLineUnitInfo>().Init(unit);

                //Set Position GameObject
                if (useAnimation)
                {
                    // Animated units start 180 above their slot and drop to y = 0 over 0.4 s.
                    obj.transform.localPosition = new Vector2(numPosition * (_prefWidth * ScaleToSmallPref) - _prefWidth * ScaleToSmallPref / 2f, 180);
                    obj.transform.DOLocalMoveY(0, 0.4f);
                }
                else
                {
                    obj.transform.localPosition = new Vector2(numPosition * (_prefWidth * ScaleToSmallPref) - _prefWidth * ScaleToSmallPref / 2f, 0);
                }
                var container = new UnitContainer(unit.UniqId, obj);
                container.Position = numPosition;
                _timeLineUnits.Add(container);
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        //Method for update current unit informations
        public void UpdateCurrentUnit()
        {
            try
            {
                // Returns without touching the stat texts when CurrentUnit or its TimeLineUnitInfo
                // is missing. Otherwise the texts come from SelectedUnit, while the panel is
                // initialised with the room's selected unit.
                var unit = GameState.Instance.CurrentRoom.GetSelectedUnit;
                if (CurrentUnit == null)
                    return;

                var tliCurrentUnit = CurrentUnit.GetComponent<TimeLineUnitInfo>();
                if (tliCurrentUnit == null)
                    return;                

                ToughnessText.text = SelectedUnit.Data.GetGameStat("Toughness").ToString();
                ArmourText.text = SelectedUnit.Data.GetGameStat("Armor").ToString();
                AgillityText.text = SelectedUnit.Data.GetGameStat("Agility").ToString();
                                
                //Init Current Unit gameObject
                CalculateBuff();
                tliCurrentUnit.Init(unit);
            }
            catch (Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        private void CalculateBuff()
        {
            try
            {
                if (SelectedUnit != null)
                {
                    // A nonzero "Dice" effect shows DiceBuffText, red when negative and green when
                    // positive; zero hides it. Nothing changes when SelectedUnit is null.
                    var value = SelectedUnit.Data.CalcEffectFromEffect("Dice");
                    if (value != 0)
                    {
                        DiceBuffText.gameObject.SetActive(true);
                        DiceBuffText.color = value <= 0 ? Color.red: Color.green;

                        DiceBuffText.text = value.ToString();
                    }
                    else
                    {
                        DiceBuffText.gameObject.SetActive(false);
                    }
                }
            }
            catch(Exception err)
            {
                GameState.Instance.Logger.LogException(err.ToString());
            }
        }

        /// <summary>
        /// Position is the container's strip slot, or -1 once its element is leaving and must be
        /// removed on the next update.
        /// </summary>
        private class UnitContainer
        {
            public string UnitId;
            public GameObject Element;
            public int Position;
            public bool Deleted;

            public UnitContainer(string uniqId, GameObject go)
            {
                UnitId = uniqId;
                Element = go;
            }
        }

        public void ToggleFullTimeLine()
        {
            _toggle = !_toggle;

            if (_toggle)
            {
                // Full mode fits as many slots as the screen allows: the reference width divided
                // by scaleFactor, minus 350, over the slot width. Example: (2048 / 1 - 350) / 110
                // ≈ 15.4, which rounds to 15.
                _maxCountUnitOnTimeLine = Mathf.RoundToInt((ScalerUI.referenceResolution.x / ScalerUI.scaleFactor - 350)
                    / (_prefWidth * ScaleToSmallPref));
            }
            else
            {
                _maxCountUnitOnTimeLine = MaxUnitCountOnTimeline;
            }

            // Rebuilds the strip at once under the new cap.
            UpdateTimeLine();
        }
    }
}
