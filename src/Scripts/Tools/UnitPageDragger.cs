/*
 * Lets the user swipe vertically between pages supplied by an IPageController. OnBeginDrag takes
 * the current page and, by swipe direction, one neighbour parked 1500 units above or below it.
 * OnDrag moves them together, and OnEndDrag either animates a page change and tells the
 * controller, or snaps back. SetPageForward and SetPageBackward play the same transition for a
 * chosen page. _canDrag blocks input while a half-second tween runs, and _beginDrag marks that a
 * drag was fully set up.
 */
using System;
using Assets.Scripts.Controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Tools
{
    public class UnitPageDragger : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Rest position of the current page at drag start; the incoming page is pinned here after
        /// a transition.
        /// </summary>
        private Vector3 _nativePosition;
        private GameObject _gameObjectToDrag;
        /// <summary>
        /// Holds the controller's previous page, parked 1500 units above the current one so a
        /// downward drag pulls it into view.
        /// </summary>
        private GameObject _nextObjectToDrag;
        /// <summary>
        /// Holds the controller's next page, parked 1500 units below so an upward drag pulls it
        /// into view.
        /// </summary>
        private GameObject _prevObjectToDrag;
        public IPageController PC;
        public Action StepDown;
        public Action StepUp;
        /// <summary>
        /// False while a page or snap-back tween runs, so gestures are ignored until that tween's
        /// OnComplete sets it back.
        /// </summary>
        private bool _canDrag = true;
        /// <summary>
        /// Set only when OnBeginDrag finishes its setup; OnDrag and OnEndDrag ignore a gesture
        /// without it.
        /// </summary>
        private bool _beginDrag;
        /// <summary>
        /// Real time at drag start, used to tell a quick flick from a slow drag.
        /// </summary>
        private float _startTime;

        public void InitController(IPageController PC)
        {
            this.PC = PC;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_canDrag || !_beginDrag)
            {
                return;
            }
            // With no page above, refuse any move that would put the current page below its rest
            // position; the next check does the same upward when no page is below.
            if (_nextObjectToDrag == null)
            {
                if (_gameObjectToDrag.transform.localPosition.y - _nativePosition.y + eventData.delta.y < 0)
                {
                    return;
                }
            }
            if (_prevObjectToDrag == null)
            {
                if (_gameObjectToDrag.transform.localPosition.y - _nativePosition.y + eventData.delta.y > 0)
                {
                    return;
                }
            }
            // All pages move by the same delta, so their 1500-unit spacing holds throughout the
            // drag.
            _gameObjectToDrag.transform.localPosition = new Vector3( _gameObjectToDrag.transform.localPosition.x,
                   _gameObjectToDrag.transform.localPosition.y + eventData.delta.y);
            if (_nextObjectToDrag != null)
            {
                _nextObjectToDrag.transform.localPosition = new Vector3(_nextObjectToDrag.transform.localPosition.x,
                    _nextObjectToDrag.transform.localPosition.y + eventData.delta.y);
            }
            if (_prevObjectToDrag != null)
            {
                _prevObjectToDrag.transform.localPosition = new Vector3(_prevObjectToDrag.transform.localPosition.x,
                    _prevObjectToDrag.transform.localPosition.y + eventData.delta.y);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if(!_canDrag) return; 
            // Neighbours from the last gesture are cleared, since each gesture loads at most one,
            // by direction.
            _nextObjectToDrag = null;
            _prevObjectToDrag = null;
            _gameObjectToDrag = PC.GetCurrentGO();
            if (_gameObjectToDrag == null)
            {
                return;
            }
            var delta = eventData.delta;
            // Direction comes from the first drag event: down loads the previous page, up the
            // next. Any early return leaves _beginDrag false, so the rest of the gesture is
            // ignored.
            if (delta.y < 0)
            {
                 if (!PC.HavePrevPage())
                {
                    return;
                }
                _nextObjectToDrag = PC.GetPrevPage();
                 if (_nextObjectToDrag == null)
                 {
                     return;
                 }
            }
            if (eventData.delta.y > 0)
            {
                
                 if (!PC.HaveNextPage())
                {
                    return;
                }
                _prevObjectToDrag = PC.GetNextPage();
                if (_prevObjectToDrag == null)
                {
                    return;
                }
            }
            _nativePosition = _gameObjectToDrag.transform.localPosition;
            _startTime = Time.realtimeSinceStartup;
            if (_nextObjectToDrag != null)
            {
                _nextObjectToDrag.SetActive(true);
                _nextObjectToDrag.transform.localPosition = new Vector3( _nativePosition.x,_nativePosition.y + 1500);
            }
            if (_prevObjectToDrag != null)
            {
                _prevObjectToDrag.SetActive(true);
                _prevObjectToDrag.transform.localPosition = new Vector3(_nativePosition.x, _nativePosition.y - 1500);
            }
            _beginDrag = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!_canDrag || !_beginDrag)
            {
                return;
            }
            _beginDrag = false;
            // Turns forward when the page moved up more than 150 units, or more than 15 units with
            // the gesture lasting under 0.15 s (&& binds before ||). Example: 40 units in 0.1 s
            // turns the page; 40 units in 0.5 s snaps back.
            if (Time.realtimeSinceStartup - _startTime < 0.15f && _gameObjectToDrag.transform.localPosition.y - _nativePosition.y > 15f || _gameObjectToDrag.transform.localPosition.y - _nativePosition.y > 150)
            {
                if (_prevObjectToDrag != null && PC.HaveNextPage())
                {
                    // Input stays locked until the outgoing page's tween completes; the incoming
                    // page's tween runs alongside it for the same 0.5 s.
                    _canDrag = false;
                    // The controller switches pages before the animation starts.
                    PC.SetNextPage();
                    _gameObjectToDrag.transform.DOLocalMoveY(_nativePosition.y + 1500, 0.5f)
                        .OnComplete(() =>
                        {
                            // The outgoing page is reset to rest and hidden, and the incoming page
                            // is pinned to the rest position.
                            _gameObjectToDrag.transform.localPosition = _nativePosition;
                            _prevObjectToDrag.transform.localPosition = _nativePosition;
                            _gameObjectToDrag.SetActive(false);
                            _canDrag = true;
                        });

                    _prevObjectToDrag.transform.DOLocalMoveY(_nativePosition.y, 0.5f);
                    return;
                }
            }
            // Mirror case for a downward swipe to the previous page, with the same 15 and 150 unit
            // thresholds.
            if (Time.realtimeSinceStartup - _startTime < 0.15f && _gameObjectToDrag.transform.localPosition.y - _nativePosition.y < -15f || _gameObjectToDrag.transform.localPosition.y - _nativePosition.y < -150)
            {
                if (_nextObjectToDrag != null && PC.HavePrevPage())
                {
                   
                    _canDrag = false;
                    PC.SetPrevPage();
                    _gameObjectToDrag.transform.DOLocalMoveY(_nativePosition.y - 1500, 0.5f)
                        .OnComplete(() =>
                        {
                            _gameObjectToDrag.transform.localPosition = _nativePosition;
                            _nextObjectToDrag.transform.localPosition = _nativePosition;
                            _gameObjectToDrag.SetActive(false);
                            _canDrag = true;
                        });

                    _nextObjectToDrag.transform.DOLocalMoveY(_nativePosition.y, 0.5f);
                    return;
                }
            }
            // No threshold was met or no neighbour is loaded: the current page slides back and the
            // neighbours return to their parked spots, with input unlocked when the current page
            // arrives.
            _canDrag = false;
            _gameObjectToDrag.transform.DOLocalMoveY(_nativePosition.y, 0.5f)
                .OnComplete(() =>
                {
                    _canDrag = true;
                });

            if (_nextObjectToDrag != null)
            {
                _nextObjectToDrag.transform.DOLocalMoveY(_nativePosition.y + 1500,  0.5f);
            }
            if (_prevObjectToDrag != null)
            {
                _prevObjectToDrag.transform.DOLocalMoveY(_nativePosition.y - 1500, 0.5f);
            }
        }

        /// <summary>
        /// Programmatic forward jump: the target page is placed below the current one and both
        /// slide up, as in a completed upward swipe. PC.GetCurrentGO must return a page here.
        /// </summary>
        public void SetPageForward(int page)
        {
            _canDrag = false;
            _prevObjectToDrag = PC.GetPage(page);
            _gameObjectToDrag = PC.GetCurrentGO();
            _nativePosition = _gameObjectToDrag.transform.localPosition;
            if (_prevObjectToDrag != null)
            {
                _prevObjectToDrag.SetActive(true);
                _prevObjectToDrag.transform.localPosition = new Vector3(_nativePosition.x, _nativePosition.y - 1500);
            }
            // As in a swipe, the controller is switched before the animation starts.
            PC.SetPage(page);
            _gameObjectToDrag.transform.DOLocalMoveY(_nativePosition.y + 1500, 0.5f)
                        .OnComplete(() =>
                        {
                            _gameObjectToDrag.transform.localPosition = _nativePosition;
                            _prevObjectToDrag.transform.localPosition = _nativePosition;
                            _gameObjectToDrag.SetActive(false);
                            _canDrag = true;
                        });

            _prevObjectToDrag.transform.DOLocalMoveY(_nativePosition.y, 0.5f);
            
        }

        public bool CanDrag()
        {
            return _canDrag;
        }

        /// <summary>
        /// Mirror of SetPageForward: the target page starts 1500 units above and both slide down.
        /// </summary>
        public void SetPageBackward(int page)
        {
            _canDrag = false;
            _nextObjectToDrag = PC.GetPage(page);
            _gameObjectToDrag = PC.GetCurrentGO();
            _nativePosition = _gameObjectToDrag.transform.localPosition;
            if (_nextObjectToDrag != null)
            {
                _nextObjectToDrag.SetActive(true);
                _nextObjectToDrag.transform.localPosition = new Vector3( _nativePosition.x,_nativePosition.y + 1500);
            }
            PC.SetPage(page);
            _gameObjectToDrag.transform.DOLocalMoveY(_nativePosition.y - 1500, 0.5f)
                        .OnComplete(() =>
                        {
                            _gameObjectToDrag.transform.localPosition = _nativePosition;
                            _nextObjectToDrag.transform.localPosition = _nativePosition;
                            _gameObjectToDrag.SetActive(false);
                            _canDrag = true;
                        });

            _nextObjectToDrag.transform.DOLocalMoveY(_nativePosition.y, 0.5f);
        }

        /// <summary>
        /// OnBeginDrag reselects all three objects, so for a new gesture the lasting effect here is
        /// that _canDrag is set to true.
        /// </summary>
        public void SetDragGO(GameObject go, GameObject nextGo, GameObject prevGo)
        {
            _gameObjectToDrag = go;
            _nextObjectToDrag = nextGo;
            _prevObjectToDrag = prevGo;
            _canDrag = true;
        }
    }
}
