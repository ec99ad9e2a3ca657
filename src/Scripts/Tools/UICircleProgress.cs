/*
 * Drives a radial Image fill, and an optional rotating marker, from a 0..1 progress value mapped
 * onto the arc between StartAngle and EndAngle. Setting Progress computes the target angle, then
 * either tweens the fill and marker with DOTween or sets them at once. When the fill tween
 * finishes, it runs the callback stored by SetAfterAnimationAction until ClearAction removes it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public class UICircleProgress : MonoBehaviour
    {
        public bool Clockwise = true;
        public float StartAngle;
        public float EndAngle = 360;
        public Image ProgressImage;
        public RectTransform Highlighter;
        public bool UseAnimation = true;

        public float AnimationDuration = 1;
        private float _angleRange;

        private Action _call;
        private float _progress;

        public float Progress
        {
            get { return _progress; }
            set
            {
                // Negative values are ignored, so the previous progress and visuals are kept;
                // values above 1 are clamped to 1 below.
                if (value < 0)
                {
                    return;
                }

                _angleRange = EndAngle - StartAngle;
                _progress = value >= 1 ? 1 : value;
                // Example: StartAngle 90, EndAngle 270 and progress 0.5 give 0.5*180+90 = 180
                // degrees, which is a fill of 0.5.
                var progressAngle = _progress*_angleRange + StartAngle;
                // The angle is negated for clockwise so the marker's Z rotation turns the same way
                // as the fill.
                var highlightAngle = Clockwise ? -1*progressAngle : progressAngle;

                if (UseAnimation)
                {
                    ProgressImage.DOKill();
                    // Fill is the absolute angle over a full turn, so StartAngle is counted into
                    // the fill amount itself.
                    ProgressImage.DOFillAmount(progressAngle/360, AnimationDuration).OnComplete(() =>
                    {
                        if (_call != null)
                        {
                            _call();
                        }
                    });
                    if (Highlighter != null)
                    {
                        Highlighter.DOLocalRotate(new Vector3(0, 0, highlightAngle), AnimationDuration);
                    }
                }
                else
                {
                    ProgressImage.fillAmount = progressAngle/360;
                    if (Highlighter != null)
                    {
                        Highlighter.localRotation = Quaternion.Euler(0, 0, highlightAngle);
                    }
                }
            }
        }

        public void SetAfterAnimationAction(Action callback)
        {
            _call = callback;
        }

        public void ClearAction()
        {
            _call = null;
        }
    }
}
