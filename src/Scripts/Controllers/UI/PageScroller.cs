/*
 * Shows one page at a time from a set of child GameObjects and turns pages through a Scrollbar, a
 * UnitScrollDragger and the mouse wheel. Pages are held in a dictionary keyed by index. The scroll
 * bar's value drives every page change: NextPage and PrevPage only shift that value, and its
 * change listener maps the value to an index and calls SetPage. SetPage slides the old page out
 * and the new one in with DOTween, then hands the new page and its neighbours to the dragger. Init
 * sets up the dictionary, scroll bar, listener and dragger callbacks that the other methods rely
 * on.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers.UI.Lobby;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    /// <summary>
    /// кнопка-враппер для страниц
    /// </summary>
    [RequireComponent(typeof (UnitScrollDragger))]

    public class PageScroller : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Vertical distance, in local units, that a page travels when sliding. SetPage applies it
        /// upward for forward moves and downward for backward ones.
        /// </summary>
        public const int OFFSET = 1500;
        public Scrollbar ScrollBar;

        private UnitScrollDragger _scrollDragger;
        /// <summary>
        /// Pages keyed by index from 0. Init numbers them in list order, and AddPage uses the
        /// current count as the next key. Neighbour lookups (page - 1, page + 1) therefore depend
        /// on the keys staying contiguous.
        /// </summary>
        private Dictionary< int, GameObject > _holders = new Dictionary<int, GameObject>();
        /// <summary>
        /// Transforms whose slide tweens may still be running. SetPage completes them and clears
        /// the list before starting a new transition.
        /// </summary>
        private List<Transform> animatedList = new List<Transform>();  

        private int _currentPage;
        private bool _isAnimationPlayed;
        private bool _isMouseOver;
        /// <summary>
        /// Local position of page 0, captured in Init. Every incoming page is slid to this y.
        /// </summary>
        private Vector3 _nativeHolderPosition;

        private void Awake()
        {
            _scrollDragger = GetComponent<UnitScrollDragger>();
        }

        /// <summary>
        /// Destroys every page currently held and empties the dictionary, so Init replaces the
        /// pages rather than appending to them.
        /// </summary>
        private void ClearGO()
        {
            foreach (KeyValuePair<int, GameObject> go in _holders)
            {
                Destroy(go.Value);
            }
            _holders.Clear();
        }

        /// <summary>
        /// Инициализируем страницы
        /// </summary>
        /// <param name="holders">список страниц</param>
        public void Init(List< GameObject > holders)
        {
            try
            {
                ClearGO();
                int i = 0;
                // With an empty list, a placeholder object becomes page 0 and the method returns
                // before the scroll bar, listener and dragger are configured.
                if (holders.Count == 0)
                {
                    GameObject go = new GameObject("EmptyGO");
                    go.transform.SetParent(transform, false);
                    _holders.Add(0, go);
                    return;
                }
                foreach (GameObject holder in holders)
                {
                    // Passing worldPositionStays false keeps each page's local position, rotation
                    // and scale relative to this object.
                    holder.transform.SetParent(transform, false);
                    _holders.Add(i, holder);
                    ++i;

                }
                // One step per page, with a handle size of 1/n. For example, 4 pages give 4 steps
                // and a size of 0.25.
                ScrollBar.numberOfSteps = holders.Count;
                ScrollBar.size = 1f / ScrollBar.numberOfSteps;
                ScrollBar.direction = Scrollbar.Direction.RightToLeft;
                _currentPage = 0;
                ScrollBar.value = 0.0f;
                // Maps the bar value to a page by computing value × (steps − 1) and flooring it.
                // With 4 pages, a value of 2/3 gives 2, so page 2 is shown. SetPage runs only when
                // the result differs from the current page.
                ScrollBar.onValueChanged.AddListener
                    (value =>
                                                         {
                                                             float v = (value * (ScrollBar.numberOfSteps - 1));
                    int df = (int)Mathf.Floor( v );
                    if (_currentPage != df)
                    {
                                                                 SetPage(df);
                                                             }
                                                     });
                // Read before SetHoldersActive and before any slide, so the reference is page 0's
                // own layout position.
                _nativeHolderPosition = _holders[_currentPage].transform.localPosition;
                SetHoldersActive();
                SetDragHolder(0);
                // The dragger's step callbacks move the bar by one step, so drags reach SetPage
                // through the same listener as the wheel.
                _scrollDragger.StepDown = NextPage;
                _scrollDragger.StepUp = PrevPage;
            }
            catch (Exception exception)
            {
                // Failures are logged through the GameState logger rather than thrown to the
                // caller.
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }

        /// <summary>
        /// удаляем страницу
        /// </summary>
        /// <param name="numPage">номер страницы</param>
        public void RemovePage(int numPage)
        {
            try
            {
                // When the highest-numbered page is removed and more than one page exists,
                // PrevPage runs first. It moves back one step only if a lower page exists.
                if (_holders.Count != 1 && numPage == _holders.Count - 1)
                {
                    PrevPage();
                }
                // The bar's step count is not changed here; SuperRefresh recomputes it from the
                // dictionary count.
                Destroy(_holders[numPage]);
                _holders.Remove(numPage);
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }

        /// <summary>
        /// обновляем скроллбар (очищаем(!) его) 
        /// </summary>
        public void SuperRefresh()
        {
            try
            {
                // Removes every listener on the bar, including any added elsewhere, and then adds
                // the page-mapping listener once again. Repeated calls therefore leave a single
                // copy of it.
                ScrollBar.onValueChanged.RemoveAllListeners();
                // The bar's value and direction are left as they are; only the step count and
                // handle size follow the new page count.
                ScrollBar.numberOfSteps = _holders.Count;
                ScrollBar.size = 1f / ScrollBar.numberOfSteps;
                ScrollBar.onValueChanged.AddListener
                    (value =>
                                                         {
                                                             float v = (value * (ScrollBar.numberOfSteps - 1));
                    int df = (int)Mathf.Floor( v );
                    if (_currentPage != df)
                    {
                                                                 SetPage(df);
                                                             }
                                                     });
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }

        /// <summary>
        /// добавляем страницу (альтернативный вариант обновления скроллбара)
        /// </summary>
        /// <param name="holder">страница</param>
        public void AddPage( GameObject holder)
        {
            try
            {
                holder.transform.SetParent(transform, false);
                // The new key equals the count before adding, so with pages 0..2 the new page gets
                // key 3. The scroll bar and the page's active state are not touched here.
                _holders.Add(_holders.Count, holder);
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }

        /// <summary>
        /// обновляем скроллбар 
        /// </summary>
        public void Refresh()
        {
            try
            {
                // The default of 1 puts the bar at its end, which after the removal maps to the
                // new last page.
                float oldValue = 1;
                 // Example: with 4 pages on page 3, PrevPage moves to page 2. Key 3 is then
                 // removed and the steps become 3, so a value of 1 maps to 1 × 2 = page 2 and no
                 // further change happens.
                 if(_currentPage == _holders.Count - 1)
                     PrevPage();
                 else
                     oldValue = _currentPage / Mathf.Max(1f, _holders.Count - 2);

                // Only the dictionary entry with the highest key is dropped here.
                _holders.Remove(_holders.Count - 1);
                ScrollBar.numberOfSteps = _holders.Count;
                ScrollBar.size = 1f / ScrollBar.numberOfSteps;
                ScrollBar.direction = Scrollbar.Direction.RightToLeft;
                // Assigning the value fires the listener, which calls SetPage only if the mapped
                // index differs from the current page.
                ScrollBar.value = oldValue;

            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }

        #region Private

        /// <summary>
        /// указываем на какую карточку можно будет таскать страницу
        /// </summary>
        /// <param name="page">страница</param>
        private void SetDragHolder(int page)
        {
            try
            { 
                if(_scrollDragger == null)
                    _scrollDragger = GetComponent<UnitScrollDragger>();   
                // Passes the page to drag plus its previous and next neighbours, using null at
                // either end where no such key exists.
                _scrollDragger.SetDragGO( _holders[ page ], ( ( _holders.ContainsKey( page - 1 ) ) ? _holders[page - 1] : null ), ( (  _holders.ContainsKey( page + 1 ) ) ? _holders[ page + 1 ] : null ));
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }

        private void SetHoldersActive()
        {
            try
            {
                foreach (KeyValuePair<int , GameObject > keyValuePair in _holders)
                {
                    // Only the current page stays active; all others are hidden.
                    keyValuePair.Value.SetActive(keyValuePair.Key == _currentPage);
                }
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }
        /// <summary>
        /// установка страницы
        /// </summary>
        /// <param name="newPage">новая страница показанная </param>
        private void SetPage( int newPage )
        {
            // An index with no page, such as a value mapped past the last key, is ignored and the
            // current page is kept.
            if (!_holders.ContainsKey(newPage))
            {
                return;
            }
            GameObject currentPageHolder = _holders[_currentPage];

            int oldCurr = _currentPage;
            _currentPage = newPage;
            // Sign of the slide: a forward move sends the old page up by OFFSET and brings the new
            // one in from below, and a backward move does the opposite.
            int offset = 0;

            if (newPage > oldCurr)
                offset = OFFSET;
            else if (newPage < oldCurr)
                offset = -OFFSET;

            if (newPage != oldCurr)
            {
                // Completing earlier tweens, not just stopping them, runs their callbacks. A page
                // still sliding out is therefore hidden, and its drag targets are set, before the
                // new slide begins.
                if (animatedList.Count > 0)
                {
                    foreach (Transform transform in animatedList)
                    {
                        transform.DOKill(true);
                    }
                    animatedList.Clear();
                }
                _isAnimationPlayed = true;
                animatedList.Add(currentPageHolder.transform);
                // The old page slides by the offset over 0.5 s and is hidden only when that tween
                // ends.
                currentPageHolder.transform.DOLocalMoveY(currentPageHolder.transform.localPosition.y + offset, 0.5f, false).OnComplete(() =>
                                                                                                 {
                                                                                                     currentPageHolder.SetActive(false);
                                                                                                 });
                // An inactive page is shown and placed one offset on the opposite side of the
                // reference y. For example, native y 0 with a forward move starts it at −1500. An
                // already active page slides from wherever it is.
                if (!_holders[newPage].activeSelf)
                {
                    _holders[newPage].SetActive(true);
                    _holders[newPage].transform.localPosition = new Vector3(_nativeHolderPosition.x, _nativeHolderPosition.y - offset);
                }
                animatedList.Add(_holders[newPage].transform);
                // The new page's drag neighbours are set only after it reaches the reference y.
                _holders[newPage].transform.DOLocalMoveY(_nativeHolderPosition.y, 0.5f, false).OnComplete(() =>
                                                                                               {
                                                                                                   SetDragHolder(newPage);
                                                                                               });
            }
        }

        private void NextPage()
        {
            try
            {
                // One step is 1/(steps − 1) of the bar, for example 0.5 with 3 pages. The listener
                // then turns the new value into the next index.
                if (_holders.ContainsKey(_currentPage + 1))
                {
                    ScrollBar.value = ScrollBar.value + 1f / (ScrollBar.numberOfSteps - 1);
                    Debug.Log("ScrollBar.value - " + ScrollBar.value);
                }
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }

        }

        private void PrevPage()
        {
            try
            {
                // Does nothing on the first page because no lower key exists; otherwise it lowers
                // the bar by one step.
                if (_holders.ContainsKey(_currentPage - 1))
                {
                    ScrollBar.value = ScrollBar.value - 1f / (ScrollBar.numberOfSteps - 1);
                }
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }
        #endregion

        #region Events

        public void OnPointerEnter( PointerEventData eventData )
        {
            _isMouseOver = true;
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            _isMouseOver = false;
        }
        #endregion

        /// <summary>
        /// перелистывание страниц колесиком мышки
        /// </summary>
        private void Update()
        {
            try
            {
                // Wheel input is read only while the pointer is over this object, as tracked by
                // OnPointerEnter and OnPointerExit.
                if (!_isMouseOver) return;
                   
                float delta = Input.GetAxis("Mouse ScrollWheel");
                // Scrolling up goes back a page and scrolling down goes forward. A frame with
                // non-zero wheel input moves at most one step.
                if (delta > 0)
                {
                        PrevPage();
                }

                else if (delta < 0)
                {
                       NextPage();
                }
            }
            catch (Exception exception)
            {
                GameState.Instance.Logger.LogException(exception.ToString()); 
            }
        }
    }
}
