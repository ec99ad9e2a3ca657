/*
 * Drives an enlarged card preview. Start caches the starting local Y and the CardViewController,
 * and turns off raycast blocking. ShowCard fills the view, snaps and tweens the preview up and
 * larger, sets the "cannot use" marker, and aligns it horizontally. HideCard makes the preview
 * transparent and finishes its tweens.
 */
using System;
using DG.Tweening;
using Assets.Logic.LogicBushido.CanPlayConditions;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class CardBigController : MonoBehaviour
    {
        public static CardBigController I;

        private float _startYPosition;
        private CardViewController _viewController;

        private void Start()
        {
            try
            {
                I = this;
                _startYPosition = gameObject.transform.localPosition.y;
                _viewController = gameObject.GetComponent<CardViewController>();
                // The preview does not block raycasts, so it does not capture pointer events meant
                // for the cards beneath it.
                _viewController.CanvasGroup.blocksRaycasts = false;
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void ShowCard(string cardCode, float xCoord)
        {
            try
            {
                // A code missing from the card config leaves the preview unchanged.
                if (!Game.I.Config.Cards.ContainsKey(cardCode))
                    return;
                var data = Game.I.Config.Cards[cardCode];

                if (_viewController != null)
                {
                    _viewController.Init(cardCode);
                    _viewController.CanvasGroup.alpha = 1f;
                }
                var yScale = 1.4f;
                float makeY;
                // Displays smaller than 5.5 by Helper's size measure raise the card further, by
                // 200 rather than 90.
                if (Helper.GetPhysicalDisplaySize() < 5.5f)
                    makeY = 200f;
                else
                    makeY = 90f;
                //show
                gameObject.transform.DOLocalMoveY(_startYPosition - 10f, 0f);
                // The zero-duration tweens snap the card to 10 below its start at scale 0.9. The
                // next two tweens then raise it by makeY over 1 second and scale it to 1.4 over
                // 0.2 seconds.
                gameObject.transform.DOScale(0.9f, 0f);
                gameObject.transform.DOLocalMoveY(_startYPosition + makeY, 1f);
                gameObject.transform.DOScale(yScale, 0.2f);

                // While the queue is not empty and it is not the player's turn, both markers are
                // hidden. Otherwise, the CanPlayNow result sets the "cannot use" marker.
                if (!GameState.Instance.CurrentRoom.IsQueueEmpty() && !GameState.Instance.CurrentRoom.IsMyTurn())
                {
                    _viewController.CanUse.SetActive(false);
                    _viewController.CantUse.SetActive(false);
                }
                else
                {
                    if (CanPlayCondition.CanPlayNow(data))
                    {
                        _viewController.CantUse.SetActive(false);
                    }
                    else
                    {
                        _viewController.CantUse.SetActive(true);
                    }
                }

                //align
                var newPos = new Vector3(xCoord, gameObject.transform.position.y);
                // Only the world X coordinate is replaced, and the current Y is kept as the tween
                // left it.
                gameObject.transform.position = newPos;
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void HideCard()
        {
            try
            {
                if (_viewController != null)
                    _viewController.CanvasGroup.alpha = 0f;

                // DOKill with true completes the running tweens instead of stopping them partway.
                gameObject.transform.DOKill(true);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }
    }
}
