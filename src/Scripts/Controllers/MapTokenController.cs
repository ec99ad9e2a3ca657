/*
 * Shows one map token on a hex as a world sprite while free, a UI indicator while a unit stands on
 * it, and a question marker before activation. Init loads both sprites and hides them.
 * SetTokenActive applies the stored unit state and plays a drop. RemoveToken fades and lifts the
 * sprite, then destroys the object.
 */
using Assets.Logic.LogicBushido.MapTokens;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Scripts.Controllers
{
    public class MapTokenController : MonoBehaviour
    {
        private MapTokenType _type;
        public SpriteRenderer TokenImage;
        public Image TokenIndicator;
        public GameObject TokenRayes;
        public Text Counter;
        public string ObjPath = "MapObjects/";
        private bool _isActive;
        private bool _isUnitOnToken;

        private Hex _hex;
        public GameObject Question;

        public void Init(MapTokenType type, Hex hex)
        {
            // Key uses the enum value minus one in two digits: type 3 gives "token_02". A missing
            // sprite leaves the prefab's sprite.
            var tokenSprite = BushidoAssetManager.Instance.GetSprite("token_" + string.Format("{0:00}", ((int)type - 1)));
            if (tokenSprite != null)
            {
                TokenImage.sprite = tokenSprite;
            }

            var indicatorSprite = BushidoAssetManager.Instance.GetSprite("icon_point_token_" + string.Format("{0:00}", ((int)type - 1)));
            if (indicatorSprite != null)
            {
                TokenIndicator.sprite = indicatorSprite;
            }
            _hex = hex;
            TokenImage.gameObject.SetActive(false);
            TokenIndicator.gameObject.SetActive(false);
        }

        public void SetRayesOff()
        {
            TokenRayes.SetActive(false);
        }

        public void SetUnitOnToken(bool unitOnToken)
        {
            // The marker shows only while the token is inactive and no unit is on it.
            Question.SetActive(!unitOnToken && !_isActive);

            // Before activation the unit flag is not stored, so SetTokenActive reapplies the last
            // value stored while active, false at first.
            if (!_isActive)
                return;

            _isUnitOnToken = unitOnToken;
            TokenImage.gameObject.SetActive(!unitOnToken);
            TokenIndicator.gameObject.SetActive(unitOnToken);
        }

        public Hex GetHex()
        {
            return _hex;
        }

        public void SetTokenCounter(int item2)
        {
            Counter.text = item2.ToString();
            Counter.gameObject.SetActive(true);
        }
        public void SetTokenActive()
        {
            _isActive = true;
            SetUnitOnToken(_isUnitOnToken);
            DropAnimation(null);
        }

        /// <summary>
        /// Fades over 1 s while rising 200 units, then drops 50 in 0.5 s and destroys the game
        /// object, about 1.5 s in all.
        /// </summary>
        public void RemoveToken()
        {
            SetUnitOnToken(false);
            var animationTime = 1f;
            TokenImage.DOFade(0, animationTime);
            TokenImage.transform.DOLocalMoveY(TokenImage.transform.localPosition.y + 200, animationTime).OnComplete(() => 
            {
                TokenImage.transform.DOLocalMoveY(TokenImage.transform.localPosition.y - 50, animationTime/2).OnComplete(() =>
                {
                    Destroy(gameObject);
                });
            });
        }

        void DropAnimation(TweenCallback action)
        {
           // Two linear jumps in place, 220 high in 0.5 s then 60 high in 0.3 s, then the optional
           // callback runs.
           var seq = TokenImage.transform.DOLocalJump(TokenImage.transform.localPosition, 220f, 1, .5f).OnComplete(delegate ()
            {
                var mySeq = TokenImage.transform.DOLocalJump(TokenImage.transform.localPosition, 60f, 1, .3f).OnComplete(() =>
                {
                    if (action != null)
                        action();
                });
                mySeq.SetEase(Ease.Linear);
            });
            seq.SetEase(Ease.Linear);
        }
    }
}
