/*
 * Shows one craftable unit card and tints it for its quality and for the selected warband's armor
 * paints. Init must run first: it stores the unit code and quality, loads the card sprite (also
 * onto the optional shadow image), colors the "ColorBase" child, and feeds the mask sprite plus
 * three paint colors to the mask changer. A click forwards the stored code and quality to the
 * craft table, and ChangeQuality recolors only the base.
 */
using Assets.Logic.LogicBushido.Data;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    using System.Collections.Generic;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Scripts.Tools;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class CraftUnitController : DragController, IPointerClickHandler
    {
        public Image UnitImage;

        public Image ShadowUnit;

        public ImageMaskColorChanger UnitMask;

        public string UnitCode;

        public Quality Quality;

        public void Init(string unitCode, int quality)
        {
            UnitCode = unitCode;
            // The same int is cast to Quality here and used as the index into UnitQualityColors
            // below, so the enum values must follow the color list order.
            Quality = (Quality) quality;

            Sprite unitSprite = BushidoAssetManager.Instance.GetSprite("mm_" + unitCode);

            UnitImage.sprite = unitSprite;

            // The shadow image is optional; without it only the main image gets the sprite.
            if (ShadowUnit != null)
            {
                ShadowUnit.sprite = unitSprite;
            }

            Helper.GetChildByName(gameObject, "ColorBase")
                    .GetComponent<Image>()
                    .color = Helper.Parse(Game.I.Config.UnitQualityColors[quality]);

            // The mask sprite name is the card sprite name plus an "m" suffix, and its three
            // regions take the body, head and legs paints of the currently selected warband,
            // resolved through Config.Paints.
            UnitMask.MaskSprite = BushidoAssetManager.Instance.GetSprite("mm_" + unitCode + "m");
            var dict = new Dictionary<string, string>();
            dict.Add("ArmorBody", LobbyController.I.SelectedWarband.BasePaints.ArmorBody);
            dict.Add("ArmorHead", LobbyController.I.SelectedWarband.BasePaints.ArmorHead);
            dict.Add("ArmorLegs", LobbyController.I.SelectedWarband.BasePaints.ArmorLegs);
            var body = Helper.Parse(Game.I.Config.Paints[dict["ArmorBody"]].HexColor);
            var head = Helper.Parse(Game.I.Config.Paints[dict["ArmorHead"]].HexColor);
            var legs = Helper.Parse(Game.I.Config.Paints[dict["ArmorLegs"]].HexColor);
            UnitMask.setColors(body, head, legs);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Sends whatever quality is stored now, so an earlier ChangeQuality is reflected in
            // what the craft table shows.
            CraftTableControll.Instance.ShowUnit(UnitCode, Quality);
        }

        public void ChangeQuality(Quality quality)
        {
            // Only the stored quality and base color change; the sprites and mask colors set in
            // Init stay as they were.
            Quality = quality;

            Helper.GetChildByName(gameObject, "ColorBase")
                    .GetComponent<Image>()
                    .color = Helper.Parse(Game.I.Config.UnitQualityColors[(int)quality]);
        }
    }
}
