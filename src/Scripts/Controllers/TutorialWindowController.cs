/*
 * Shows a tutorial hint window that points at a map hex, a unit or a fixed screen spot, and pauses
 * the game until the player clicks. Open picks the text field and image, moves the window under a
 * parent that suits the target type, and adjusts the guide arrows. GetOffsetVector then turns the
 * base position into the final one. Open saves the current game state before forcing Pause, and
 * Update restores that saved state on the first left click, then hides and destroys the window.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.Controllers
{
    public class TutorialWindowController : BaseWindowController
    {
        /// <summary>
        /// Game state captured in Open just before the pause. Update writes it back, so Open must
        /// run before the window is closed.
        /// </summary>
        private GameState.States _state;
        public Text Dialog;
        public Text DialogBig;
        public Image Image;
        public GameObject ArrowBottom;
        public GameObject ArrowTop;


        public void Open(TutorialWindowType type, object param, string text, string image)
        {
            // With a sprite, the hint uses the small Dialog text beside the image. Without one, it
            // switches to DialogBig alone and hides both the image and the small text.
            var img = BushidoAssetManager.Instance.GetSprite(image);
            if (img != null)
            {
                Image.sprite = img;

                Dialog.text = Helper.GetLocalizationString(text);
            }
            else
            {
                DialogBig.gameObject.SetActive(true);
                Dialog.gameObject.SetActive(false);
                Image.gameObject.SetActive(false);

                DialogBig.text = Helper.GetLocalizationString(text);
            }

            Vector3 position;
            // Each case picks a parent and a base position. Hex, Unit and the default case sit
            // beside the shoot-info layer and start from a map point. Moral, Card and TimeLine sit
            // under the pause UI parent and start from zero, and GetOffsetVector supplies their
            // real placement.
            switch (type)
            {
                case TutorialWindowType.Hex:
                    transform.SetParent(MapViewController.I.ShootObjectInfo.transform.parent);
                    // For this type, param must hold a serialized Hex; its ToString text is
                    // deserialized back into a Hex.
                    position = MapViewController.I.HexToWorld(Assets.Logic.LogicBushido.Tools.Utils.DeSerialize<Hex>(param.ToString()));
                    break;
                case TutorialWindowType.Unit:
                    transform.SetParent(MapViewController.I.ShootObjectInfo.transform.parent);
                    // For this type, param must be a unit id string; any other type makes the cast
                    // throw.
                    position = MapViewController.I.HexToWorld(GameState.Instance.DynamycMap.GetUnitHex((string)param));
                    break;

                case TutorialWindowType.Moral:
                    transform.SetParent(PauseUIHelper.I.transform.parent);
                    var rcMoral = transform.GetComponent<RectTransform>();
                    // Anchoring both corners at (0,0) makes anchoredPosition count from the
                    // parent's bottom-left corner.
                    rcMoral.anchorMin = Vector2.zero;
                    rcMoral.anchorMax = Vector2.zero;
                    var posMoral = ArrowBottom.transform.position;
                    // Shifts the bottom arrow 300 units left in world space. Card uses 62, and
                    // TimeLine shifts the top arrow by 277.5 instead.
                    posMoral.x = posMoral.x - 300;
                    ArrowBottom.transform.position = posMoral;
                    position = Vector3.zero;
                    break;
                case TutorialWindowType.Card:
                    transform.SetParent(PauseUIHelper.I.transform.parent);
                    var rc = transform.GetComponent<RectTransform>();
                    rc.anchorMin = Vector2.zero;
                    rc.anchorMax = Vector2.zero;
                    var pos = ArrowBottom.transform.position;
                    pos.x = pos.x - 62;
                    ArrowBottom.transform.position = pos;
                    position = Vector3.zero;
                    break;
                case TutorialWindowType.TimeLine:
                    transform.SetParent(PauseUIHelper.I.transform.parent);
                    var rc2 = transform.GetComponent<RectTransform>();
                    // Top-left anchors here, so the negative y values from GetOffsetVector push
                    // the window down from the top edge.
                    rc2.anchorMin = new Vector2(0, 1);
                    rc2.anchorMax = new Vector2(0, 1);
                    ArrowBottom.SetActive(false);
                    ArrowTop.SetActive(true);

                    var pos2 = ArrowTop.transform.position;
                    pos2.x = pos2.x - 277.5f;
                    ArrowTop.transform.position = pos2;
                    position = Vector3.zero;
                    break;
                case TutorialWindowType.CharInfo:
                    // Parented to the character info panel with both arrows hidden;
                    // GetOffsetVector gives one fixed local spot there.
                    transform.SetParent(CharInfoController.I.transform);
                    ArrowBottom.SetActive(false);
                    ArrowTop.SetActive(false);
                    position = Vector3.zero;
                    break;

                default:
                    transform.SetParent(MapViewController.I.ShootObjectInfo.transform.parent);
                    position = Vector3.zero;
                    break;
            }
            // BigWindow returns true, so the window is scaled to 1.6 and GetOffsetVector takes the
            // first branch for each type.
            if (BigWindow())
                transform.localScale = new Vector3(1.6f, 1.6f, 1f);
            else
                transform.localScale = new Vector3(1f, 1f, 1f);

            position = GetOffsetVector(position, type);
            // The three screen-anchored types set anchoredPosition against the anchors chosen
            // above. All other types use localPosition in the new parent's space.
            if (type == TutorialWindowType.Card || type == TutorialWindowType.Moral || type == TutorialWindowType.TimeLine)
                transform.GetComponent<RectTransform>().anchoredPosition = position;
            else

                transform.localPosition = position;
            // Saving must come before the overwrite; in the other order Pause would be stored and
            // the click would leave the game paused.
            _state = GameState.Instance.State;

            GameState.Instance.State = GameState.States.Pause;

            Show(true);
        }
        private bool BigWindow()
        {
            return true;
        }
        void Update()
        {
            if (IsActive)
            {
                // Any left press while the window is shown dismisses it. The saved state is
                // restored first, then destruction of the window object is registered as the close
                // action before Hide runs.
                if (Input.GetMouseButtonDown(0))
                {
                    GameState.Instance.State = _state;
                    SetOnCloseAction(() => Destroy(gameObject));
                    Hide();
                }
            }
        }
        /// <summary>
        /// Adds per-type offsets to map positions and replaces screen positions with fixed anchored
        /// coordinates. For example, Hex with the big layout turns a base of (100, 50, 0) into
        /// (315, 845, -1300). The default type has no case here and comes back unchanged.
        /// </summary>
        private Vector3 GetOffsetVector(Vector3 position, TutorialWindowType type)
        {
            switch (type)
            {
                case TutorialWindowType.Hex:
                    if (BigWindow())
                    {
                        position.z = position.z - 1300;
                        position.x = position.x + 215;
                        position.y = position.y + 795;
                    }
                    else
                    {
                        position.z = position.z - 1300;
                        position.x = position.x + 135;
                        position.y = position.y + 495;
                    }
                    break;
                case TutorialWindowType.Unit:
                    if (BigWindow())
                    {
                        position.z = position.z - 1300;
                        position.x = position.x + 215;
                        position.y = position.y + 941;
                    }
                    else
                    {
                        position.z = position.z - 1300;
                        position.x = position.x + 135;
                        position.y = position.y + 641;
                    }

                    break;

                case TutorialWindowType.Moral:
                    if (BigWindow())
                    {
                        position = new Vector3(873, 976);
                    }
                    else
                    {
                        position = new Vector3(574, 700);
                    }
                    break;
                case TutorialWindowType.Card:
                    if (BigWindow())
                    {
                        position = new Vector3(875, 1093);
                    }
                    else
                    {
                        position = new Vector3(561, 754);
                    }
                    break;
                case TutorialWindowType.TimeLine:
                    if (BigWindow())
                    {
                        position = new Vector3(978, -380);
                    }
                    else
                    {
                        position = new Vector3(553, -415);
                    }
                    break;
                case TutorialWindowType.CharInfo:
                    position = new Vector3(-162, 162);
                    break;
            }

            return position;
        }
    }

}
