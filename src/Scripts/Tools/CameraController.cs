/*
 * Camera helper exposed through the static I, which is set in Start. It shakes the camera around a
 * remembered position and tweens it towards map positions, passing each step through
 * GameMapController's clamp.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.Tools
{
    public class CameraController : MonoBehaviour
    {
        public static CameraController I;

        private Camera _camera;
        private float _shakeIntensity = 0f;

        public float ShakeDecay = 3f;
        public float ShakeIntensity = 2000f;
        private Vector3 _originPosition;
        private bool _isShaked = false;

        public void Update()
        {
            if (!_isShaked)
                return;

            // Each frame offsets the camera by a random point inside a sphere of radius
            // _shakeIntensity, then lowers the radius by ShakeDecay. With the defaults of 2000 and
            // 3, a shake lasts about 667 frames.
            if (_shakeIntensity > 0)
            {
                transform.position = _originPosition + Random.insideUnitSphere * _shakeIntensity;
                _shakeIntensity -= ShakeDecay;
            }

            if (_shakeIntensity <= 0)
            {
                _isShaked = false;
                transform.position = _originPosition;
            }
        }

        public void Shake()
        {
            // The origin is captured only when no shake is running, so calling Shake again
            // mid-shake restarts the intensity without moving the rest position.
            if (!_isShaked)
                _originPosition = transform.position;
            _isShaked = true;
            _shakeIntensity = ShakeIntensity;
        }

        private void Start()
        {
            I = this;
            _camera = GetComponent<Camera>();
        }

        public Camera GetCamera()
        {
            return _camera;
        }

        public void MoveTo(Vector2 pos)
        {
            transform.DOLocalMove(new Vector3(pos.x, pos.y, transform.localPosition.z), 0.5f)
                .OnUpdate(() =>
                {
                    // Clamps after every tween step, keeping the z coordinate of the original
                    // local position.
                    transform.localPosition = GameMapController.I.CameraClampPosition(transform.localPosition);
                });
        }
    }
}
