/*
 * Drives the end-turn button. InitNewRoundTimer resets the fill and flips the button with a tween
 * when turn ownership changed. It then sets sprites and interactivity, plays the hand-over sound
 * and rearms the ten-second warning. Each frame, Update checks the room's remaining round time: in
 * the last 10 seconds it switches once to the timeout look and fills BackEndButton from 0 to 1,
 * and it also polls the Space and Backspace hot keys. DoTurn and the timeout flip share
 * _isBlockTimer so only one flip animation runs at a time, and _inited keeps Update from showing
 * the countdown before the first InitNewRoundTimer.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class EndTurnTimer : MonoBehaviour
    {
        /// <summary>
        /// Records which sprite set the end button shows, so Update applies the timeout set only
        /// once per round.
        /// </summary>
        private enum ButtonState
        {
            Normal,
            Timout
        }

        public static EndTurnTimer I { get; private set; }

        public Transform ButtonTransform;
        public Button EndButton;
        public Image EndButtonImage;
        public Button SkipTurnButton;
        public Image BackEndButton; //отдельная картинка фона, которую блокируют кнопки

        public Sprite DisableTurn;

        public Sprite EndTurnTimeout;
        public Sprite EndTurnTimeoutOver;
        public Sprite EndTurnNormal;
        public Sprite EndTurnNormalOver;

        /// <summary>
        /// Set while a flip tween runs and cleared in its OnComplete. A flip requested meanwhile is
        /// skipped, not queued.
        /// </summary>
        public bool _isBlockTimer;      //можно нажимать только по одному разу
        /// <summary>
        /// Compared in InitNewRoundTimer so DoTurn flips only when turn ownership changes.
        /// </summary>
        private bool _isPrevMy;     //предыдущий мой ход или нет

        private float _time;
        private int _StartTime = 0;
        private int _EndTime;

        private bool _prevReload;       //флаг для предотвращения многократного срабатывания таймера
        /// <summary>
        /// Stays false until the first InitNewRoundTimer, so Update keeps the fill at 0 before
        /// that.
        /// </summary>
        private bool _inited;

        /// <summary>
        /// Arms the ten-second click. It is set true each round and cleared once the click plays or
        /// the player skips the turn.
        /// </summary>
        private bool _10sec;
        private GameAudioSourceController _10secsound;
        private GameAudioSourceController _endturnsound;

        private float _lastTime;

        private ButtonState _currentState;

        /// <summary>
        /// Both sources are added to the AudioController object rather than this one. The
        /// OnUnitSync subscription keeps the skip button in step with the selected unit.
        /// </summary>
        private void Awake()
        {
            I = this;
            //щелчок, если осталось 10 секунд хода:
            _10secsound = AudioController.I.gameObject.AddComponent<GameAudioSourceController>(); //special AudioSource for endturn
            _10secsound.Init("endturn_10sec", AudioType.EffectOnce);

            //щелчок, когда передают ход
            _endturnsound = AudioController.I.gameObject.AddComponent<GameAudioSourceController>();
            _endturnsound.Init("endturn", AudioType.EffectOnce);

            GameEventHolder.Instance.OnUnitSync += RefreshSkipTurn;
        }

        /// <summary>
        /// Only a sync of the currently selected unit rebuilds the skip button; other units are
        /// ignored.
        /// </summary>
        public void RefreshSkipTurn(Unit unit)
        {
            if (unit.UniqId.Equals(GameState.Instance.CurrentRoom.SelectedUnit))
            {
                InitSkipTurnButton();
            }
        }

        /// <summary>
        /// InitSkipTurnButton runs first; when it is not my turn, the skip button is then forced
        /// off whatever it set.
        /// </summary>
        public void InitNewRoundTimer()
        {
            InitSkipTurnButton();
            BackEndButton.fillAmount = 0f;

            // Example: two of my rounds in a row flip only at the first, because _isPrevMy is
            // updated right after this check.
            if (_isPrevMy != GameState.Instance.CurrentRoom.IsMyTurn())
            {
                DoTurn(GameState.Instance.CurrentRoom.IsMyTurn());
            }

            _isPrevMy = GameState.Instance.CurrentRoom.IsMyTurn();

            // Returns to the normal sprites after a timeout look left from the previous round.
            SetButtonStateTurn(ButtonState.Normal);

            if (GameState.Instance.CurrentRoom.IsMyTurn())
            {
                _prevReload = false;
                EndButton.interactable = true;

                BackEndButton.sprite = EndTurnNormal;
            }
            else
            {
                SkipTurnButton.interactable = false;
                EndButton.interactable = false;

                BackEndButton.sprite = DisableTurn;
            }

            // Stops a click still playing, plays the hand-over sound and rearms the warning for
            // the new round.
            _10secsound.Stop();
            _endturnsound.Play();
            _10sec = true;

            if (!_inited)
                _inited = true;
        }

        /// <summary>
        /// Listeners are always removed before one is added, so repeated syncs never stack
        /// SkipTurnButtonUse. The button is off once the unit has skipped, moved or attacked this
        /// turn. An exception is logged, and the button keeps its prior state.
        /// </summary>
        private void InitSkipTurnButton()
        {
            try
            {
                if (GameState.Instance.CurrentRoom.GetSelectedUnit.IsSkipTurn ||
                    GameState.Instance.CurrentRoom.GetSelectedUnit.IsUnitMove() || GameState.Instance.CurrentRoom.GetSelectedUnit.IsAttackThisTurn())
                {
                    SkipTurnButton.interactable = false;
                    SkipTurnButton.onClick.RemoveAllListeners();
                }
                else
                {
                    SkipTurnButton.interactable = true;
                    SkipTurnButton.onClick.RemoveAllListeners();
                    SkipTurnButton.onClick.AddListener(SkipTurnButtonUse);
                    //Кнопка пропуска хода
                }
            }
            catch (System.Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the start-new-round request only on my turn; the Space hot key also reaches it.
        /// </summary>
        public void StartNewRoundButton()
        {
            try
            {
                if (GameState.Instance.CurrentRoom.IsMyTurn())
                {
                    GameState.Instance.CurrentRoom.SendStartNewRound();
                }
            }
            catch (System.Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Repeats the my-turn, move and attack checks because the Backspace path calls this
        /// directly, without the button's interactable state. Clearing _10sec silences the warning
        /// click for the rest of the round.
        /// </summary>
        public void SkipTurnButtonUse()
        {
            try
            {
                if (GameState.Instance.CurrentRoom.IsMyTurn() && !GameState.Instance.CurrentRoom.GetSelectedUnit.IsUnitMove() &&
                    !GameState.Instance.CurrentRoom.GetSelectedUnit.IsAttackThisTurn())
                {
                    _10sec = false;
                    GameState.Instance.ActionSender.SendAction(ActionType.SkipTurn, null, null);
                }
            }
            catch (System.Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// DOKill(true) first completes any running tween on the transform, which can fire a
        /// pending OnComplete that clears _isBlockTimer. The flip shrinks to 0.3 while turning to
        /// 90° (my turn) or -90°, swaps the background sprite when edge-on, then rotates back while
        /// scaling to 1.1 and then 1.
        /// </summary>
        private void DoTurn(bool b)
        {
            ButtonTransform.DOKill(true);
            if (_isBlockTimer) return;
            _isBlockTimer = true;
            ButtonTransform.DOScale(0.3f, 0.3f);
            ButtonTransform.DOLocalRotate(new Vector3(0, b ? 90 : -90, 0), 0.3f).OnComplete(() =>
            {
                BackEndButton.sprite = b ? EndTurnNormal : DisableTurn;
                ButtonTransform.DOScale(1.1f, 0.2f).OnComplete(() =>
                {
                    ButtonTransform.DOScale(1f, 0.1f);
                });
                ButtonTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                _isBlockTimer = false;
            });
        }

        /// <summary>
        /// Each part has its own try block, so a failing timer update still lets the hot keys run.
        /// </summary>
        public void Update()
        {
            //-- Логика анимации таймера --//
            try
            {
                // Example: 4 s left gives t = (10 - 4) / 10 = 0.6, a 60% fill. Above 10 s, or
                // before the first round, the fill is 0.
                if (_inited && GameState.Instance.CurrentRoom != null && GameState.Instance.CurrentRoom.GetRoundTime() <= 10f)
                {
                    // The state check makes the timeout switch happen once per round rather than
                    // every frame; InitNewRoundTimer sets Normal again.
                    if (_currentState != ButtonState.Timout)
                        SetButtonStateTurn(ButtonState.Timout);

                    float t = (10f - GameState.Instance.CurrentRoom.GetRoundTime()) / 10f;
                    BackEndButton.fillAmount = t;
                }
                else
                {
                    BackEndButton.fillAmount = 0f;
                }
            }
            catch (System.Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }

            try
            {
                HotKeyUseCheck();
            }
            catch (System.Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Both keys are ignored while TurnNo is 0, and each called method makes its own my-turn
        /// check.
        /// </summary>
        private void HotKeyUseCheck()//проверка нажатия на горячие клавиши
        {
            if (Input.GetKeyDown(KeyCode.Space) && GameState.Instance.CurrentRoom.TurnNo > 0)
            {
                StartNewRoundButton();
            }
            if (Input.GetKeyDown(KeyCode.Backspace) && GameState.Instance.CurrentRoom.TurnNo > 0)
            {
                SkipTurnButtonUse();
            }

        }

        /// <summary>
        /// Builds one SpriteState and assigns it at the end, with the disabled sprite always
        /// DisableTurn. In the Timout case the lambda captures the same states variable, so when
        /// the flip's OnComplete later reassigns it with the timeout sprites, the disabledSprite
        /// set at the end is kept.
        /// </summary>
        private void SetButtonStateTurn(ButtonState state)
        {

            _currentState = state;
            var states = new SpriteState();

            switch (state)
            {
                case ButtonState.Normal:
                    EndButtonImage.sprite = EndTurnNormal;
                    BackEndButton.sprite = !GameState.Instance.CurrentRoom.IsMyTurn() ? DisableTurn : EndTurnNormal;
                    states.pressedSprite = EndTurnNormal;
                    states.highlightedSprite = EndTurnNormalOver;
                    break;
                case ButtonState.Timout:
                    ButtonTransform.DOKill(true);
                    //Анимация переворотов кнопки таймера
                    if (GameState.Instance.CurrentRoom.IsMyTurn() && !_isBlockTimer)
                    {
                        _isBlockTimer = true;
                        if (_10sec)
                        {
                            _10secsound.Play();
                            _10sec = false;
                        }
                        ButtonTransform.DOScale(0.3f, 0.3f);
                        ButtonTransform.DOLocalRotate(new Vector3(0, 90, 0), 0.3f).OnComplete(() =>
                        {
                            EndButtonImage.sprite = EndTurnTimeout;
                            BackEndButton.sprite = EndTurnTimeout;
                            states.pressedSprite = EndTurnTimeout;
                            states.highlightedSprite = EndTurnTimeoutOver;
                            EndButton.spriteState = states;
                            ButtonTransform.DOScale(1.1f, 0.2f).OnComplete(() =>
                            {
                                ButtonTransform.DOScale(1f, 0.1f);
                            });
                            ButtonTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                            _isBlockTimer = false;
                        });
                    }
                    else
                    {
                        BackEndButton.sprite = DisableTurn;
                    }
                    break;
            }

            states.disabledSprite = DisableTurn;
            EndButton.spriteState = states;
        }
    }
}
