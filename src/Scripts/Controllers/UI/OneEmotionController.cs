/*
 * Backs one emotion button. Init shows the emotion's icon at the sprite's native size and, for
 * negative emotions, swaps in the alternate button and disabled-overlay sprites. Disabling the
 * button starts a radial cooldown overlay that drains over the configured emotion timeout. A
 * click, when emoting is allowed, hands the emotion and the current dialog index to the emotions
 * controller, then advances this button's own index and wraps it to 0 at the end.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class OneEmotionController : MonoBehaviour
    {
        public Image Icon;
        public Button CurrentButton;
        public Image CurrentButtonImage;
        public Image DisableIcon;

        public Sprite NENormalSprite;
        public Sprite NEDisableSprite;
        public Sprite NEHoverSprite;

        public Emotion Emotion;
        public int EmotionDialogIndex;

        public void Init(Emotion emotion)
        {
            try
            {
                Emotion = emotion;
                var sprite = BushidoAssetManager.Instance.GetSprite(emotion.IconName);
                if (sprite != null)
                {
                    Icon.sprite = sprite;
                    // The icon rect is resized to the sprite's pixel size, so the icon keeps its
                    // own proportions.
                    Icon.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
                }
                if (emotion.Negative) {
                    CurrentButtonImage.sprite = NENormalSprite;
                    // Normal, pressed and disabled all use the normal sprite, so only hover looks
                    // different.
                    var b = new SpriteState();
                    b.disabledSprite = NENormalSprite;
                    b.highlightedSprite = NEHoverSprite;
                    b.pressedSprite = NENormalSprite;
                    CurrentButton.spriteState = b;
                    DisableIcon.sprite = NEDisableSprite;

                }

            }
            catch (System.Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void SetInteractable(bool interactable)
        {
            try
            {
                CurrentButton.interactable = interactable;
                if (!interactable) {
                    // The overlay starts full and tweens to empty, so its filled part shows the
                    // remaining cooldown.
                    DisableIcon.fillAmount = 1;
                    DisableIcon.DOFillAmount(0, Game.I.Config.EmotionTimeout);
                }
            }
            catch (System.Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void OnEmotionClick()
        {
            try
            {
                if (!EmotionsController.Instance.CanEmote)
                {
                    return;
                }
                EmotionsController.Instance.SelectedEmotion = Emotion;
                EmotionsController.Instance.EmotionDialogIndex = EmotionDialogIndex;
                EmotionsController.Instance.CanTarget = true;
                // Cycles through the dialogs. With 3 dialogs the index goes 0, 1, 2, 0, and the
                // value handed to the controller is the one before advancing.
                if (EmotionDialogIndex + 1 < Emotion.Dialogs.Count)
                {
                    EmotionDialogIndex += 1;
                }
                else
                {
                    EmotionDialogIndex = 0;
                }
            }
            catch (System.Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
