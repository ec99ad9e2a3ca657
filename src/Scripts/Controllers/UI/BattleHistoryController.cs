/*
 * Keeps a scrolling list of battle history entries for rooms that are not single-player, capped at
 * MaxElementCount. Add is subscribed to GameEventHolder's OnAddToBattleHistory in Awake; it builds
 * one HistoryElementController per entry and opens the panel through PauseUIHelper when the list
 * goes from empty to non-empty.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class BattleHistoryController : MonoBehaviour
    {
        public static BattleHistoryController Instance { get; private set; }
        public GameObject HistoryElementPrefab;
        public Vector2 ElementSize;
        public RectTransform ElementsRoot;
        public int MaxElementCount = 6;

        private List<GameObject> _historyElements;
        private bool _isActive = true;

        private void Awake()
        {
            try
            {
                // In a SinglePlayerRoom the object is disabled before Instance, the list or the
                // event subscription are set, so nothing here runs there.
                if (GameState.Instance.CurrentRoom != null
                    && GameState.Instance.CurrentRoom.GetType() == typeof(SinglePlayerRoom))
                {
                    gameObject.SetActive(false);
                    return;
                }
                Instance = this;
                _historyElements = new List<GameObject>();
                GameEventHolder.Instance.OnAddToBattleHistory += Add;
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void Show()
        {
            try
            {

                if (_historyElements.Count > 0 && PauseUIHelper.I != null)
                {
                    PauseUIHelper.I.ShowBattleHistory();
                    _isActive = true;
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void Hide()
        {
            try
            {
                // The condition reads as _isActive, or (elements exist and PauseUIHelper.I is
                // set), because && binds tighter than ||.
                if (_isActive || _historyElements.Count > 0 && PauseUIHelper.I != null)
                {
                    PauseUIHelper.I.HideBattleHistory();
                    _isActive = false;
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void Add(List<HistoryToShow> historyElements)
        {
            try
            {
                // Recorded before adding, so Show runs only on the change from empty to non-empty.
                var wasEmpty = _historyElements.Count == 0;
                foreach (var historyElement in historyElements)
                {
                    // Drops the oldest element, at index 0, before each add, so the count never
                    // goes above MaxElementCount.
                    if (_historyElements.Count >= MaxElementCount)
                    {
                        Destroy(_historyElements[0]);
                        _historyElements.RemoveAt(0);
                    }
                    var historyElementUi = Instantiate(HistoryElementPrefab);
                    historyElementUi.transform.SetParent(ElementsRoot, false);
                    // New entries go first among the siblings, so the newest appears at the top
                    // while the list is kept oldest-first.
                    historyElementUi.transform.SetAsFirstSibling();
                    _historyElements.Add(historyElementUi);
                    // The root grows with the count; for example, 6 elements with ElementSize.y 80
                    // give a height of 480.
                    ElementsRoot.sizeDelta = new Vector2(ElementSize.x, ElementSize.y * _historyElements.Count);
                    var history = historyElementUi.GetComponent<HistoryElementController>();
                    history.Init(historyElement);
                }
                if (wasEmpty && _historyElements.Count > 0)
                {
                    Show();
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }
    }
}
