/*
 * Fills in a unit portrait. Init sets the unit sprite and a base tinted by quality. It also sets a
 * mask tinted with three armor colors, looked up from the given paint codes. SetLevel swaps only
 * the upgrade icon.
 */
using UnityEngine;
using Assets.Scripts.Tools;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.Data.Units;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Scripts.Controllers.UI
{
    public class UnitViewController : MonoBehaviour
    {
        public Image UnitImage;
        public ImageMaskColorChanger UnitMask;
        public Image ColorBase;
        public Image UpgradeIcon;

        public virtual void Init(UnitDynamicData unit, Dictionary<string, string> Colors)
        {
            // A null unit leaves every image as it was.
            if(unit == null)
            {
                return;
            }

            UnitImage.sprite = BushidoAssetManager.Instance.GetSprite("mm_" + unit.UnitCode);

            // The integer value of Quality indexes the configured color list, so each Quality
            // needs an entry there.
            ColorBase.color = Helper.Parse(Game.I.Config.UnitQualityColors[(int)unit.Quality]);

            UnitMask.MaskSprite = BushidoAssetManager.Instance.GetSprite("mm_" + unit.UnitCode + "m");
            
            // Colors must hold the keys ArmorBody, ArmorHead and ArmorLegs, or the dictionary
            // indexer throws.
            PaintData data = Game.I.Config.GetColor(Colors["ArmorBody"]);
            Color bodyColor = Helper.Parse(data.HexColor);
            data = Game.I.Config.GetColor(Colors["ArmorHead"]);
            Color headColor = Helper.Parse(data.HexColor);
            data = Game.I.Config.GetColor(Colors["ArmorLegs"]);
            Color legsColor = Helper.Parse(data.HexColor);

            UnitMask.setColors(bodyColor, headColor, legsColor);
        }

        public virtual void SetLevel(Quality quality, int level)
        {
            // level is zero-based: level 0 loads "icon_<quality in lower case>_1".
            UpgradeIcon.sprite = BushidoAssetManager.Instance.GetSprite("icon_" + quality.ToString().ToLower() + "_" + (level + 1));
        }
    }
}
