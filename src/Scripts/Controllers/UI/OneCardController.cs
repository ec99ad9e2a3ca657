/*
 * Drives one card in the player's hand, or one card played by the enemy, animating it with DOTween
 * between its hand slot, a screen-centre prepare position and a top-left corner. Hovering shows a
 * big preview through the shared card controller. A drag of a few pixels makes the card follow the
 * cursor, and releasing it above the lower fifth of the screen moves it to the centre and plays
 * it. While prepared, a button added to the holder plays the card; the controller's screen-wide
 * blocker button, a right-click or a click on the card returns it to hand. Init must run before
 * the screen-size positions are used: Start calls it, and EnemyCardPlay calls it directly.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class OneCardController : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Scale used while the card rests in hand. _showScale is used when the card is enlarged at
        /// the centre, or while it follows the cursor above the lower third of the screen.
        /// </summary>
        private const float _handScale = 0.7f;
        private const float _showScale = 0.8f;
        /// <summary>
        /// Canvas centre, set by Init from half the canvas width and height.
        /// </summary>
        private CardController.CardPosition _middlePosition;
        /// <summary>
        /// Offset from the top of the canvas. Init adds the canvas height to y, so on a 1080-high
        /// canvas this becomes (120, 500).
        /// </summary>
        private CardController.CardPosition _topLeftPosition = new CardController.CardPosition(120, -580, 0);
        /// <summary>
        /// Hand slot supplied by SetIdlePosition; ToHand animates the card back here.
        /// </summary>
        private CardController.CardPosition _idlePosition;
        /// <summary>
        /// True while the card waits in the centre to be played. It blocks hover handling, and lets
        /// a click or right-click send the card back to hand.
        /// </summary>
        private bool _preparePlay;
        private float _screenHeight;
        private float _screenWigth;
        private float _heightCoef;
        private bool _isEmemy;
        /// <summary>
        /// Sibling index saved by SetFirst before the card is drawn on top. -1 means nothing is
        /// saved, so SetAsBefore does nothing.
        /// </summary>
        private int _slibingPosition = -1;
        public CardViewController CardView;

        public GameObject CardRoot;
        private float _playScreenCoef = 2.5f;
        private float _startLeftClickTime = 0;
        private float _startRightClickTime = 0;
        private GameObject _leftClickGameObject;
        private GameObject _RightClickGameObject;
        /// <summary>
        /// Holder's local y and z rotation, captured once in Init; -1 marks them as not yet
        /// captured. MoveHolder raises the holder 90 units above this y, and BackHolder restores
        /// both values.
        /// </summary>
        private float _holderStartYPosition = -1;
        private float _idleHolderStartRotation = -1;
        private Camera _camera;
        /// <summary>
        /// Pointer movement summed over the current drag and reset in OnEndDrag. OnDrag ignores the
        /// drag until the sum reaches 4 on either axis.
        /// </summary>
        private Vector2 _dragDeltaPosition = Vector2.zero;

        /// <summary>
        /// Stores the hand slot and returns the card to it via ToHand, which also leaves any
        /// prepare state and hides the big preview.
        /// </summary>
        public void SetIdlePosition(CardController.CardPosition position)
        {
            try
            {
                _idlePosition = position;
                gameObject.transform.DOScale(_handScale, 0.5f);
                ToHand();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Tweens the anchored position and z rotation over 0.5 seconds. The optional callback runs
        /// when the position tween completes; OnEndDrag uses it to play the card only after it
        /// reaches the centre.
        /// </summary>
        public void MoveCard(CardController.CardPosition position, Action action = null)
        {
            try
            {
                var aa = gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector3(position.xPosition, position.yPosition), 0.5f).OnComplete(() =>
                {
                    if (action != null)
                    {
                        action();
                    }
                });

                gameObject.transform.DOLocalRotate(new Vector3(0, 0, position.zRotation), 0.5f);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Same motion as MoveCard, but in world space via DOMove and with no completion callback.
        /// </summary>
        public void MoveCardGlobal(CardController.CardPosition position)
        {
            gameObject.transform.DOMove(new Vector3(position.xPosition, position.yPosition), 0.5f);
            gameObject.transform.DOLocalRotate(new Vector3(0, 0, position.zRotation), 0.5f);
        }

        private void MoveHolder()
        {
            CardView.Holder.transform.DOLocalMoveY(_holderStartYPosition + 90, 0.5f);
            CardView.Holder.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
        }

        private void BackHolder()
        {
            CardView.Holder.transform.DOLocalMoveY(_holderStartYPosition, 0.5f);
            CardView.Holder.transform.DOLocalRotate(new Vector3(0, 0, _idleHolderStartRotation), 0.5f);
        }

        /// <summary>
        /// Shows an enemy's card: it starts at the horizontal centre of the top edge, slides to the
        /// canvas centre in 0.5 seconds, then runs PlayEnemyCardAnimation, which invokes the action
        /// and destroys the card.
        /// </summary>
        public void EnemyCardPlay(Action action)
        {
            try
            {
                // Marking the card as the enemy's makes hover and UnSelect leave it alone. Init
                // runs here directly so the screen-size positions exist even if Start hasn't run
                // yet; isInit stops it from running twice.
                _isEmemy = true;
                Init();

                var rectTransform = GetComponent<RectTransform>();

               

                // Zero anchors measure anchoredPosition from the canvas's bottom-left corner, so y
                // = _screenHeight is the top edge and _middlePosition is the centre.
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.zero;
                Vector3 point = new Vector3(_middlePosition.xPosition, _screenHeight);
                rectTransform.anchoredPosition = point;
                gameObject.transform.localScale = new Vector3(_showScale, _showScale, _showScale);

                var sequenceEnemy = rectTransform.DOAnchorPos(new Vector3(_middlePosition.xPosition, _middlePosition.yPosition), 0.5f).OnComplete(()=> {
                    PlayEnemyCardAnimation(action);
                });
            }
            catch (Exception e)
            {
                GameState.Instance.Logger. LogException(e.ToString());
            }
        }

        /// <summary>
        /// Hover preview. It is ignored while this card is prepared or while any card is being
        /// dragged. Otherwise it hides this card's shadow and face, asks the card controller to
        /// show a big copy, and lifts the holder.
        /// </summary>
        public void SelectItem()
        {
            try
            {
                if (!_preparePlay && CardController.I.IsStartDrag == false)
                {
                    Helper.GetChildByName(gameObject, "Shadow").SetActive(false);
                    CardView.CanvasGroup.alpha = 0;
                    CardController.I.ShowBigCard(gameObject);
                    MoveHolder();
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Three chained scale tweens run in turn. The card grows to 1 over 0.5 seconds, then a
        /// second tween to 1 takes _showScale (0.8) seconds and so holds the size, then the card
        /// shrinks to 0.1 over 0.5 seconds. Only then does the action run and the card object get
        /// destroyed.
        /// </summary>
        public void PlayEnemyCardAnimation(Action action)
        {
            try
            {
                // The rays effect plays only when its controller exists in the scene.
                if (PlayCardRaysController.Instance != null)
                {
                    PlayCardRaysController.Instance.ShowAnimation();
                }
                gameObject.transform.DOScale(1, 0.5f).OnComplete(() => {
                    gameObject.transform.DOScale(1, _showScale).OnComplete(() => {
                        gameObject.transform.DOScale(0.1f, 0.5f).OnComplete(() => {
                            if (action != null)
                            {
                                action();
                            }
                            Destroy(gameObject);
                        });
                    });
                });
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Pulses the card to 0.9, then settles it at _showScale (0.5 seconds in total) before the
        /// card controller updates positions. With toLeftCorner, the card first shrinks to 0.6 and
        /// moves to the top-left spot, and the cross overlay appears when it arrives.
        /// </summary>
        public void PlayCardAnimation(bool toLeftCorner = false)
        {
            try {
                gameObject.transform.DOScale(0.9f, 0.1f).OnComplete(() => {
                    gameObject.transform.DOScale(_showScale, 0.4f).OnComplete(() => {
                        if (toLeftCorner)
                        {
                            gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector3(_topLeftPosition.xPosition, _topLeftPosition.yPosition), 0.3f).OnComplete(() => {
                                CardView.CrossCanvasGroup.alpha = 1;
                                CardController.I.UpdatePositions(gameObject);
                            });
                            gameObject.transform.DOScale(0.6f, 0.3f);
                        }
                        else
                        {
                            CardController.I.UpdatePositions(gameObject);
                        }
                    });
                });
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Returns the card to its hand slot. It restores raycasts and root clicks, leaves any
        /// prepare state, hides the big preview, scales to _handScale and tells the card controller
        /// this card is no longer prepared.
        /// </summary>
        public void ToHand()
        {
            try {
                CardView.CanvasGroup.blocksRaycasts = true;

                var rectTransform = GetComponent<RectTransform>();
                // Resets to bottom-left anchors, undoing the centre anchors PreparePlayCard sets,
                // so MoveCard's positions are measured from the canvas corner.
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.zero;
                rectTransform.pivot = new Vector2(0.5f, 0.5f);
                CardView.BlockRootClick = false;

                // FromPrepareToHand ends in UnSelect, which calls ToHand again. By then
                // _preparePlay is false, so the nested call goes no deeper.
                if (_preparePlay)
                {
                    FromPrepareToHand();
                }
                gameObject.transform.DOScale(_handScale, 0.5f);
                HideCard();
                MoveCard(_idlePosition);
                CardController.I.SetPreparePlay(false, gameObject);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Clears the controller's big-preview flag, removes this card's big copy and makes the
        /// card face visible again.
        /// </summary>
        private void HideCard()
        {
            try
            {
                CardController.I.BigCardShow = false;
                CardController.I.HideBigCard(gameObject);
                CardView.CanvasGroup.alpha = 1;
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }


        /// <summary>
        /// Saves the current sibling index and makes the card the last sibling, so it renders above
        /// the rest of the hand while dragged. SetAsBefore restores the saved index.
        /// </summary>
        private void SetFirst()
        {
            try
            {
                _slibingPosition = gameObject.transform.GetSiblingIndex();
                gameObject.transform.SetAsLastSibling();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private void SetAsBefore()
        {
            try
            {
                if (_slibingPosition != -1)
                {
                    gameObject.transform.SetSiblingIndex(_slibingPosition);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Runs each frame during a drag. Above the lower third of the screen the card enlarges to
        /// _showScale and straightens over one second; below it, the card shrinks to hand size. In
        /// both cases its local position snaps to the cursor.
        /// </summary>
        private void SetCardCursorPosition()
        {
            try
            {
                // Screen.height / 3 is integer division, so on a 1080-pixel screen the boundary is
                // y = 360.
                if (Input.mousePosition.y > Screen.height / 3)
                {
                    gameObject.transform.DOScale(_showScale, 0.5f);
                    gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0), 1);
                }
                else
                {
                    gameObject.transform.DOScale(_handScale, 0.5f);
                }

                transform.localPosition =  fromInputToLocal();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
        /// <summary>
        /// Polls for a right mouse release to cancel a prepared card. A dragged card's positioning
        /// happens here each frame, not in OnDrag.
        /// </summary>
        private void Update()
        {
            try
            {
                if (Input.GetMouseButtonUp(1)  && _preparePlay)
                {
                    FromPrepareToHand();
                }
                if (_startDrag)
                {
                    SetCardCursorPosition();
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Leaves the prepare state. It hides the cross overlay, disables the screen-wide blocker,
        /// clears the selected card and removes the holder's Button. It then sets the game state
        /// from whose turn the room reports, and UnSelect sends the card home.
        /// </summary>
        private void FromPrepareToHand()
        {
            try
            {
                _preparePlay = false;
                CardView.CrossCanvasGroup.alpha = 0;
                CardController.I.CardBlockClickImage.raycastTarget = false;
                CardController.I.SelectedCard = null;
                // Destroy is deferred to the end of the frame. The null check covers the drag
                // path, which never adds a Button.
                var button = CardView.Holder.GetComponent<Button>();
                if (button != null)
                {
                    Destroy(button);
                }

                CardView.BlockRootClick = false;
                CardView.CanvasGroup.blocksRaycasts = true;
                if (GameState.Instance.CurrentRoom.IsMyTurn())
                {
                    GameState.Instance.State = GameState.States.MyRound;
                }
                else
                {
                    GameState.Instance.State = GameState.States.EnemyRound;
                }
                UnSelect();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }


        /// <summary>
        /// Undoes the hover preview. It is skipped while this card is prepared, while any card is
        /// dragged, and for enemy cards.
        /// </summary>
        public void UnSelect()
        {
            try
            {
                if (!_preparePlay && !CardController.I.IsStartDrag && !_isEmemy)
                {
                    BackHolder();
                    ToHand();
                    Helper.GetChildByName(gameObject, "Shadow").SetActive(true);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Puts a playable card in the centre to await confirmation. If another card is already
        /// prepared, this one just returns to hand. Otherwise game clicks are blocked, a Button
        /// added to the holder plays the card when clicked, and the controller's blocker button is
        /// rewired to return the card to hand.
        /// </summary>
        private void PreparePlayCard()
        {
            try
            {
                if (CardController.I.IsCardGOCanPlay(gameObject) != CardController.CanPlayType.CanPlay)
                {
                    return;
                }

                if (CardController.I.IsPreparePlay())
                {
                    ToHand();
                    return;
                }

                GameState.Instance.State = GameState.States.BlockClick;

                CardView.CanvasGroup.blocksRaycasts = true;

                CardView.BlockRootClick = true;

                HideCard();
                BackHolder();
                _preparePlay = true;

                CardController.I.SelectedCard = gameObject;


                // The listener re-checks that this card is still the selected one, because
                // SelectedCard can change before the click arrives.
                var button = CardView.Holder.AddComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    if (CardController.I.SelectedCard != null && CardController.I.SelectedCard == gameObject)
                    {
                        CardController.I.CardBlockClickImage.raycastTarget = false;
                        CardController.I.UseCard();
                    }
                });

                CardController.I.CardBlockClickImage.raycastTarget = true;
                // Clearing the shared blocker's listeners first means a click returns only this
                // card, not one from an earlier prepare.
                CardController.I.CardBlockClickButton.onClick.RemoveAllListeners();
                CardController.I.CardBlockClickButton.onClick.AddListener(() =>
                {
                    FromPrepareToHand();
                });


                CardController.I.SetPreparePlay(true, gameObject);

                Debug.Log(gameObject.GetComponent<RectTransform>().anchoredPosition);

                // Centre pivot and anchors are set before MoveCard, so the move is measured from
                // the canvas centre.
                gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);

                MoveCard(_middlePosition);
                gameObject.transform.DOScale(_showScale, 0.5f);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private Vector3  fromInputToLocal()
        {
            return fromScreenToLocal(Input.mousePosition);
        }

        /// <summary>
        /// Converts a screen point to the parent's local space through the UI camera. It drops z,
        /// so the card stays on the parent's plane.
        /// </summary>
        private Vector3 fromScreenToLocal(Vector3 screenPosition) {
            var worldPosition = _camera.ScreenToWorldPoint(screenPosition);
            var localPosition= transform.parent.InverseTransformPoint(worldPosition);
            return new Vector3(localPosition.x, localPosition.y);
        }
        private void Start()
        {
            Init();
        }

        bool isInit = false;

        /// <summary>
        /// One-time setup guarded by isInit. It finds the UI camera and reads the canvas size,
        /// preferring the card controller's canvas and falling back to the object named UICanvas.
        /// It then derives the centre and top-left positions. The holder's start pose is captured
        /// only if it is still -1.
        /// </summary>
        private void Init()
        {
            try {
                if (!isInit)
                {
                    _camera = GameObject.Find("CameraUI").GetComponent<Camera>();
                    if (CardController.Instance != null)
                    {
                        _screenWigth = CardController.Instance.CardCanvasRect.rect.width;
                        _screenHeight = CardController.Instance.CardCanvasRect.rect.height;
                    }
                    else
                    {
                        var canvas = GameObject.Find("UICanvas").GetComponent<RectTransform>();
                        _screenWigth = canvas.rect.width;
                        _screenHeight = canvas.rect.height;
                    }
                    // This runs only once because of isInit; a second run would shift the top-left
                    // spot up by the canvas height again.
                    _topLeftPosition.yPosition = _screenHeight + _topLeftPosition.yPosition;
                    _middlePosition = new CardController.CardPosition(_screenWigth / 2, _screenHeight / 2, 0);
                    if (_holderStartYPosition == -1)
                    {
                        _holderStartYPosition = CardView.Holder.transform.localPosition.y;
                        _idleHolderStartRotation = CardView.Holder.transform.rotation.z;
                    }
                    isInit = true;
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Clicking the card while it is prepared cancels ability targeting and returns it to hand.
        /// Clicks on a card in hand do nothing here.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (_preparePlay)
            {
                AbilityTargetSelector.I.CancelUseCard();
                FromPrepareToHand();
            }
        }

        /// <summary>
        /// Hover is ignored for enemy cards and while prepared, so the card in the centre doesn't
        /// start a preview.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            try
            {
                if (_isEmemy || _preparePlay) {
                    return;
                }
                SelectItem();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            try
            {
                if (_isEmemy || _preparePlay)
                {
                    return;
                }
                UnSelect();
            }
            catch (Exception e) {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        private bool _startDrag;

        /// <summary>
        /// Starts a card drag once movement adds up to 4 pixels on an axis. This happens only on
        /// the player's turn and only for a playable card; otherwise the reason it can't be played
        /// is reported. The start runs once per drag: it shows targeting, raises the card, hides
        /// the preview, completes running tweens and sets the shared drag flag.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            try
            {
                _dragDeltaPosition += eventData.delta;
                // Example: deltas of (2,1) then (3,0) sum to (5,1). Since x reaches 5, the drag
                // passes this gate on the second event.
                if (_dragDeltaPosition.x < 4 && _dragDeltaPosition.y < 4) {
                    return;
                }
                if (!GameState.Instance.CurrentRoom.IsMyTurn())
                {
                    return;
                }

                var c = CardController.I.IsCardGOCanPlay(gameObject);

                // Only the condition and cost reasons show a notice at the cursor. A prepared card
                // that is playable returns silently.
                if (_preparePlay || c != CardController.CanPlayType.CanPlay)
                {
                    var type = c;
                    switch (type)
                    {
                        case CardController.CanPlayType.CanNotPlayCondition:
                            FastNotificationController.Instance.Show("notification_card_condition", Input.mousePosition);
                            break;
                        case CardController.CanPlayType.CanNotPlayCost:
                            FastNotificationController.Instance.Show("notification_moral_not_enough", Input.mousePosition);
                            break;
                    }
                    return;

                }

                // The shared IsStartDrag flag keeps a second card from starting a drag while
                // another is held.
                if (_startDrag == false && CardController.I.IsStartDrag == false)
                {
                    CardController.I.ShowTarget(gameObject);
                    SetFirst();
                    HideCard();

                    // DOKill(true) completes the card's running tweens at once, so a hover or
                    // return animation can't fight the per-frame cursor positioning.
                    gameObject.transform.DOKill(true);
                    _startDrag = true;
                    CardController.I.IsStartDrag = true;
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Drops a dragged card. If the turn has passed, it goes back to hand. Released above the
        /// lower fifth of the screen, it becomes the selected prepared card, moves to the centre
        /// and, once there, is played through UseCard. Released lower down, it returns to hand and
        /// the move hints are refreshed.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            try
            {
                // The accumulated delta resets even for drags that never started, so the next drag
                // measures from zero.
                _dragDeltaPosition = Vector2.zero;
                if (!_startDrag)
                {
                    return;
                }

                SetAsBefore();
                _startDrag = false;
                CardController.I.IsStartDrag = false;

                if (!GameState.Instance.CurrentRoom.IsMyTurn())
                {
                    AbilityTargetSelector.I.CancelUse();
                    ToHand();
                    return;
                }

                _preparePlay = true;
                CardController.I.SelectedCard = gameObject;

                CardController.I.CardBlockClickImage.raycastTarget = true;
                CardController.I.CardBlockClickButton.onClick.RemoveAllListeners();

                // This is integer division too: on a 1080-pixel screen, the release must be above
                // y = 216.
                if (Input.mousePosition.y > Screen.height / 5) {
                    MoveCard(_middlePosition, () => {
                        CardController.I.CardBlockClickButton.onClick.AddListener(() =>
                        {
                            FromPrepareToHand();
                        });
                        CardController.I.SetPreparePlay(true, gameObject);
                        // Re-checked on arrival because SelectedCard may have been cleared or
                        // replaced during the 0.5-second move.
                        if (CardController.I.SelectedCard != null && CardController.I.SelectedCard == gameObject)
                        {
                            CardController.I.CardBlockClickImage.raycastTarget = false;
                            CardController.I.UseCard();
                        }
                    });
                }
                else
                {
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
                    AbilityTargetSelector.I.CancelUse();
                    ToHand();
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
