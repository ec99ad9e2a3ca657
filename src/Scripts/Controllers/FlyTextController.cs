/*
 * Shows a floating number with an icon, such as damage, armor, heal or morale, that rises above a
 * point and fades out. StartFly sets the text, color and icon, keeps both hidden, and starts
 * WaitAndFly after the delay. That coroutine shows them, records the start time and tweens the
 * rise, and Update starts the fade once three quarters of the fade time has passed. When myMoral
 * is set, the text keeps moving for a second LifeTime before the object destroys itself.
 */
using System;
using System.Collections;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class FlyTextController : MonoBehaviour
    {
        public Text Value;

        public Image Image;

        public Sprite Health;
        
        public Sprite Heal;

        public Sprite Armor;

        public Sprite Moral;

        private float _startTime;

        private bool _isFly;
        private bool _isHide;
        private bool _myMoral;

        /// <summary>
        /// Seconds for the upward move; it is also the base of the fade timing.
        /// </summary>
        public float LifeTime = 2.0f;

        /// <summary>
        /// The fade starts at 75% of GetFadeTime and lasts 25%. With LifeTime 2, a normal text
        /// fades from 1.5 to 2 seconds and a myMoral one from 3 to 4, so each fade ends as its last
        /// move ends.
        /// </summary>
        public void Update()
        {
            if (_isFly && !_isHide && Time.realtimeSinceStartup - _startTime >= GetFadeTime() * 0.75f)
            {
                _isHide = true;
                Value.DOFade(0, GetFadeTime() * 0.25f);
                Image.DOFade(0, GetFadeTime() * 0.25f);
            }
        }

        /// <summary>
        /// Doubled for myMoral so the fade also covers the extra move.
        /// </summary>
        private float GetFadeTime()
        {
            return !_myMoral ? LifeTime : LifeTime * 2;
        }

        public void StartFly(Vector2 pos, int value, ImageTypeE type, float delay, bool myMoral = false)
        {
            try
            {
                _myMoral = myMoral;
                transform.localPosition = new Vector3(pos.x, pos.y + 100);
                Value.text = value.ToString();
                // Red for health, pale blue for armor, and a warm light tone for every other type,
                // heal and morale included.
                Value.color = type == ImageTypeE.Health ? new Color32(255, 0, 0, 255) : type == ImageTypeE.Armor ? new Color32(206, 229, 255, 255) : new Color32(255, 220, 158, 255);
                Image.color = Color.white;
                switch (type)
                {
                    case ImageTypeE.Armor:
                        Image.sprite = Armor;
                        break;
                    case ImageTypeE.Heal:
                        Image.sprite = Heal;
                        break;
                    case ImageTypeE.Health:
                        Image.sprite = Health;
                        break;
                    case ImageTypeE.Moral:
                        Image.sprite = Moral;
                        break;
                    default:
                        Image.sprite = Moral;
                        break;
                }
                // Both stay hidden until WaitAndFly runs, so nothing shows during the delay.
                Value.gameObject.SetActive(false);
                Image.gameObject.SetActive(false);
                StartCoroutine(WaitAndFly(delay));
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public IEnumerator WaitAndFly(float time)
        {
            yield return new WaitForSeconds(time);
            try
            {
                Value.gameObject.SetActive(true);
                Image.gameObject.SetActive(true);

                _startTime = Time.realtimeSinceStartup;
                _isFly = true;
                _isHide = false;

                // Rises 100 units over LifeTime from a start point that StartFly already set 100
                // units above pos.
                transform.DOLocalMoveY(transform.localPosition.y + 100, LifeTime).OnComplete((() =>
                {
                    if (_myMoral)
                    {
                        // World position of the screen's bottom-left corner, used as the target of
                        // the extra move.
                        Vector3 screenPoint = UnityEngine.Camera.main.ScreenToWorldPoint(Vector3.zero);
                        transform.DOLocalMove(screenPoint, LifeTime).OnComplete(() =>
                        {
                            Destroy(gameObject);
                        });
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }));
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }
    }
}
