/*
 * Shows a unit's portrait in the shop with fixed revive texts; only the image depends on the unit
 * passed to Init.
 */
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class UnitViewShopController : MonoBehaviour
    {
        public Image UnitImage;
        public Text Description;
        public Text Name;
        public GameObject CantUse;

        public void Init(UnitDynamicData unitDynamic)
        {
            UnitImage.sprite = BushidoAssetManager.Instance.GetSprite("mm_" + unitDynamic.UnitCode);
            // The name and description are the same localized revive strings for every unit.
            Name.text = string.Format(Helper.GetLocalizationString("loc_revive"));
            Description.text = string.Format(Helper.GetLocalizationString("loc_revive_description"));
        }
    }
}
