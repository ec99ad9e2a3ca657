/*
 * Shows the player's morale as a filler bar and a number. Setting MoralValue tweens the filler's
 * local Y in proportion to the value and makes the text pulse, with the number changing at the
 * peak of the pulse. Start computes the step size, loads the current room's morale and subscribes
 * to GameEventHolder's morale changes.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class MoralController : MonoBehaviour
    {
        public static MoralController I { get; private set; }
        public GameObject Filler;
        public Text MoralValueText;

        private int _moralValue = 0;
        private float _positionStep;
        public int MoralValue
        {
            get { return _moralValue; }
            set
            {
                _moralValue = value;
                ShowMoralValue();
            }
        }

        /// <summary>
        /// The filler Y runs from 12 to 128. With a step of (128-12)/20 = 5.8, morale 10 gives 70
        /// and 20 gives 128. Values outside 0..20 are not clamped.
        /// </summary>
        private float _minFitterPosition = 12;
        private float _maxFitterPosition = 128;

        private void ShowMoralValue()
        {
            try
            {
                var newPosition = _minFitterPosition + _positionStep * MoralValue;
                Filler.transform.DOLocalMoveY(newPosition, 1.4f);
                // The text grows to 1.5, switches to the new number when that finishes, then
                // shrinks back to 1.
                MoralValueText.gameObject.transform.DOScale(1.5f, 0.2f).OnComplete(() =>
                {
                    MoralValueText.text = MoralValue.ToString();
                    MoralValueText.gameObject.transform.DOScale(1f, 0.2f);
                });
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }

        public Vector3 GetMoralGlobalPosition()
        {
            return MoralValueText.transform.position;
        }
        #region Start/awake
        void Start()
        {
            try
            {
                I = this;
                // The step must be computed before MoralValue is first set, or the first position
                // would use a step of 0.
                _positionStep = (_maxFitterPosition - _minFitterPosition) / 20.0f;
                if (GameState.Instance.CurrentRoom != null)
                {
                    MoralValue = GameState.Instance.CurrentRoom.GetMyMoral();
                }
                GameEventHolder.Instance.OnMoralChange += OnMoralChange;
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }
        #endregion

        public void OnMoralChange(int moral)
        {
            try
            {
                // Morale updates are ignored while MyId is "AI".
                if (!GameState.Instance.MyId.Equals("AI"))
                {
                    MoralValue = moral;
                }
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }
    }
}
