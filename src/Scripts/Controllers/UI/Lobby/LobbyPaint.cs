/*
 * Shows one paint as a clickable card: Init tints it and names it from the game's paint config,
 * and a click selects that colour for the paints controller's current tab.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    class LobbyPaint : MonoBehaviour
    {
        public ImageMaskColorChanger PaintBucket, PaintLine;
        public Text PaintName;
        public string _colorName;
        public GameObject EnableIcon;

        private bool _enable = false;
        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
                // The icon follows the flag, so EnableIcon must be assigned.
                EnableIcon.SetActive(value);
            }
        }

        public void Init(string colorName)
        {
            _colorName = colorName;

            var paint = Game.I.Config.Paints[colorName];
            // Both masks get the same colour, parsed from the paint's hex string.
            PaintBucket.SetRedChannelColor(paint.HexColor.Parse());
            PaintLine.SetRedChannelColor(paint.HexColor.Parse());

            PaintName.text = Helper.GetLocalizationString("paint_" + colorName.ToLower());

            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void OnClick()
        {
            // Highlights this card first, then applies the colour to the warband.
            LobbyPaintsController.I.UpdateState(LobbyPaintsController.I.SelectedTab, _colorName);
            LobbyController.I.SetColorToWarband(LobbyPaintsController.I.SelectedTab, _colorName);
        }
    }
}
