/*
 * Turns touch input into camera panning and pinch zoom over a bounded orthographic map, and ends
 * unit drags by sending a move action. Update reads the touches, computes per-frame finger deltas
 * against stored previous positions, and picks an action. LateUpdate applies it: it zooms around
 * the touch centre, then pans, while moveCamera keeps the view inside ±HalfWidth by ±HalfHeight
 * world units. The DragUnit and release branches act on _currentUnit and _moveHex.
 */
namespace Assets.Scripts.Controllers
{
    using UnityEngine;
    using DG.Tweening;
    using Logic.LogicBushido.Action;
    using Tools;
    using Common;
    using Logic.LogicBushido.Core;
    using Assets.Scripts.Controllers.UI.Setting;
    using UI;

    public class TouchDeviceMapController : MonoBehaviour
    {
        public enum TouchActionType
        {
            None = 0,
            DragUnit = 1,
            Pinch = 2
        }

        public Camera GameCamera;

        private TouchActionType _currentAction = TouchActionType.None;
        /// <summary>
        /// Both limits are read from MapViewController.I each time they are used.
        /// </summary>
        private float MaxZoom { get { return MapViewController.I.MaxZoom; } }
        private float MinZoom { get { return MapViewController.I.MinZoom; } }
        private Vector2 _deltaTouchPosition = Vector2.zero;
        private Vector2 _deltaTouchPositionSecond = Vector2.zero;
        private Vector2 _centerTouchScreenPos = Vector2.zero;
        [HideInInspector]
        public bool PinchOn = false;
        public float ZoomVelocity = 1.5f;
        public float DragVelocity = 1.5f;

        private float _deltaCameraSize;
        private Vector3 _unitDragDeltaPosition;
        private UnitView _currentUnit;
        private Logic.LogicBushido.Map.Hex _moveHex = null;
        
        private float _moveTimeOut;
        /// <summary>
        /// Static, so other code can read IsZoom without a reference. It is true while a pinch
        /// changes finger spacing by more than 3 pixels in a frame, and it is cleared once all
        /// touches end.
        /// </summary>
        private static bool _isZoom = false;
        public static bool IsZoom { get { return _isZoom; } }

        public float HalfWidth = 2048f;
        public float HalfHeight = 1536f;

        /// <summary>
        /// Panning is blocked while a card is being dragged or shown enlarged, or while the
        /// settings panel is active.
        /// </summary>
        private bool canDrag
        {
            get
            {
                return !CardController.Instance.IsStartDrag && !CardController.Instance.BigCardShow &&
                    (SettingController.Instance == null || !SettingController.Instance.gameObject.activeSelf);
            }
        }

        public TouchDeviceMapController Instance { get; private set; }

        private Vector2 prevTouch = Vector2.zero;
        private Vector2 prevTouchSecond = Vector2.zero;

        private void Awake()
        {
            Instance = this;
        }

        private bool wasPinch = false;

        private void Update()
        {
            // wasPinch forces prevTouch to resync when going from two fingers back to one, so the
            // first single-finger frame doesn't jump by the gap between the fingers.
            if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began || wasPinch)
                {
                    wasPinch = false;
                    prevTouch = Input.GetTouch(0).position;
                }
            }

            if (Input.touchCount == 2)
            {
                var touch = Input.GetTouch(1);
                // On the first two-finger frame wasPinch is still false, so both previous
                // positions are resynced and the deltas start at zero.
                if (touch.phase == TouchPhase.Began || wasPinch == false)
                {
                    prevTouch = Input.GetTouch(0).position;
                    prevTouchSecond = Input.GetTouch(1).position;
                }
            }
            switch (Input.touchCount)
            {
                case 2:
                    wasPinch = true;
                    Touch touchAZero = Input.GetTouch(0);
                    Touch touchBZero = Input.GetTouch(1);

                    Vector2 posAZero = touchAZero.position;
                    Vector2 posBZero = touchBZero.position;
                    _deltaTouchPositionSecond = posBZero - prevTouchSecond;
                    _deltaTouchPosition = posAZero - prevTouch;

                    prevTouch = posAZero;
                    prevTouchSecond = posBZero;

                    // Subtracting this frame's deltas gives the finger spacing of the previous
                    // frame, and the change in spacing is the pinch amount. Example: fingers going
                    // from 200 to 230 apart give +30, which shrinks the orthographic size and
                    // zooms in.
                    float touchDeltaMagZero = Vector2.Distance(touchAZero.position - _deltaTouchPosition,
                        touchBZero.position - _deltaTouchPositionSecond);
                    float touchDeltaMagC = Vector2.Distance(touchAZero.position, touchBZero.position);
                    _centerTouchScreenPos = new Vector2(touchBZero.position.x + touchAZero.position.x, touchBZero.position.y + touchAZero.position.y) / 2f;

                    _deltaCameraSize = touchDeltaMagC - touchDeltaMagZero;
                    //перейти на новые координаты. чтобы удобно было (и не было рассинхронизаций потом)
                    _deltaTouchPosition = new Vector2(_deltaTouchPosition.x + _deltaTouchPositionSecond.x,
                        _deltaTouchPosition.y + _deltaTouchPositionSecond.y) / 2f;
                    // The Pinch action covers both zoom and the pan averaged over the two fingers.
                    _currentAction = TouchActionType.Pinch;
                    break;
                case 1:                    
                    _deltaCameraSize = 0f;
                    if (!canDrag)
                    {
                        _deltaTouchPosition = Vector2.zero;
                        _currentAction = TouchActionType.None;
                        // Setting wasPinch here makes the next allowed single touch resync
                        // prevTouch instead of jumping.
                        wasPinch = true;
                    }
                    else
                    {
                        var touch = Input.GetTouch(0);
                        _centerTouchScreenPos = touch.position;
                        Vector2 touchPosition = touch.position;
                        _deltaTouchPosition = touchPosition - prevTouch;
                        prevTouch = touchPosition;
                        // One finger also uses the Pinch action; with _deltaCameraSize at 0 it
                        // only pans.
                        _currentAction = TouchActionType.Pinch;
                    }
                    break;
                default:
                    _currentAction = TouchActionType.None;
                    break;
            }
        }

        private void LateUpdate()
        {
            switch (_currentAction)
            {
                case TouchActionType.Pinch:                    
                    // The world point under the touch centre is taken before the size change. Its
                    // shift afterwards (delta) is subtracted below, so the spot under the fingers
                    // stays put while zooming.
                    var centerInWorldCoords = GameCamera.ScreenToWorldPoint(_centerTouchScreenPos);
                    _isZoom = Mathf.Abs(_deltaCameraSize) > 3f;
                    if (_isZoom)
                    {
                        // Example: size 500, delta 30 and ZoomVelocity 1.5 give 455, which is then
                        // clamped to the range MinZoom..MaxZoom.
                        float zoom = GameCamera.orthographicSize - _deltaCameraSize * ZoomVelocity;
                        if (zoom > MaxZoom)
                            zoom = MaxZoom;
                        if (zoom < MinZoom)
                            zoom = MinZoom;
                        GameCamera.orthographicSize = zoom;
                    }
                    var delta = (Vector2)(GameCamera.ScreenToWorldPoint(_centerTouchScreenPos) - centerInWorldCoords);

                    // Pan is dropped when both axes move less than 1.5 pixels.
                    if (Mathf.Abs(_deltaTouchPosition.x) < 1.5f && Mathf.Abs(_deltaTouchPosition.y) < 1.5f)
                    {
                        _deltaTouchPosition = Vector2.zero;
                    }
                    // The camera's screen position is moved against the finger delta, scaled by
                    // DragVelocity, and converted back to world space, so the map follows the
                    // finger.
                    var point = GameCamera.ScreenToWorldPoint(
                        GameCamera.WorldToScreenPoint(GameCamera.transform.position) - (Vector3)_deltaTouchPosition * DragVelocity)
                        - new Vector3(delta.x, delta.y);
                    moveCamera(point);
                    break;
                case TouchActionType.DragUnit:
                    if (_currentUnit != null)
                    {
                        //set unit relative to current mouse position
                        if (!_currentUnit.IsMove && _moveHex != null && _moveHex != _currentUnit.CurrentHex)
                        {
                            _moveTimeOut += Time.deltaTime;
                            moveUnit(_moveHex);
                        }
                        else if (!_currentUnit.IsMove)
                        {
                            // With no distinct target hex, an idle dragged unit drifts by a third
                            // of _unitDragDeltaPosition each frame.
                            _currentUnit.transform.localPosition += (Vector3)_unitDragDeltaPosition / 3f;
                        }
                    }

                    break;
                case TouchActionType.None:
                    if (_currentUnit != null)
                    {
                        if (!_currentUnit.IsMove)
                        {
                            // On release, a unit that is not already moving is sent to its target
                            // hex if that differs from its current hex. Otherwise it tweens back
                            // to its hex centre over 0.4 s. The drag state is cleared either way.
                            if (_moveHex != null && _moveHex != _currentUnit.CurrentHex)
                            {
                                moveUnit(_moveHex);
                            }
                            else
                            {
                                //вернуть на место
                                _currentUnit.transform.DOLocalMove(MapViewHelper.HexToWorld(_currentUnit.CurrentHex, 0f), 0.4f).SetEase(DG.Tweening.Ease.OutCubic);
                            }
                        }
                        resetControllData();
                    }
                    _isZoom = false;
                    break;
            }
        }

        private void resetControllData()
        {
            _currentUnit = null;
            _moveHex = null;
            _moveTimeOut = 0;
        }

        private void moveUnit(Logic.LogicBushido.Map.Hex hex)
        {
            // Nothing is sent when no move pair to the hex exists. Otherwise the pair's Item2 goes
            // out as a UnitMove action and the drag state is cleared.
            var move = Helper.MakeMovePairByEndHex(_currentUnit, hex);
            if (move == null)
                return;

            GameState.Instance.ActionSender.SendAction(
                Logic.LogicBushido.Action.ActionType.UnitMove,
                move.Item2);
            resetControllData();
        }

        private void moveCamera(Vector3 cameraPosition)
        {
            // The screen corners in world space are shifted by the intended move, and any overhang
            // past the bounds is taken back off. Example: with HalfWidth 2048, a left edge that
            // would reach -2100 makes the camera move 52 units less to the left.
            Vector3 positionA = GameCamera.ScreenToWorldPoint(new Vector2(0, 0));
            Vector3 positionB = GameCamera.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

            Vector3 cameraForMove = cameraPosition - GameCamera.transform.position;
            positionA += cameraForMove;
            positionB += cameraForMove;

            if (positionA.x < -HalfWidth)
            {
                cameraForMove.x += -HalfWidth - positionA.x;
            }
            if (positionA.y < -HalfHeight)
            {
                cameraForMove.y += -HalfHeight - positionA.y;
            }
            if (positionB.x > HalfWidth)
            {
                cameraForMove.x += HalfWidth - positionB.x;
            }
            if (positionB.y > HalfHeight)
            {
                cameraForMove.y += HalfHeight - positionB.y;
            }

            GameCamera.transform.position += cameraForMove;
        }
    }
}
