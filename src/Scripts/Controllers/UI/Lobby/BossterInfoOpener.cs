/*
 * Shows a booster or campaign description panel that slides up into place each time it is enabled.
 * Awake records the holder's resting position, and OnEnable drops it 300 units lower and tweens it
 * back over 0.2 seconds with DOTween. The two Init methods fill the description from a
 * localization key.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class BossterInfoOpener : MonoBehaviour
    {
        public GameObject TextHolder;
        Vector3 _nativePosition;

        public Text BoosterDescription;
        public Text BoosterName;
        public Text BoosterName2;

        void Awake()
        {
            _nativePosition = TextHolder.transform.localPosition;
        }

        void OnEnable()
        {
            TextHolder.transform.localPosition = new Vector3(_nativePosition.x, _nativePosition.y - 300, _nativePosition.z);
            TextHolder.transform.DOLocalMove(_nativePosition, 0.2f);
        }
        
        public void Init(int boosterNumber)
        {
            // The number is padded to two digits, so 7 gives the key shop_booster07_description.
            BoosterDescription.text = Helper.GetLocalizationString(string.Format("shop_booster{0:00}_description", boosterNumber));
        }

        public void InitByCampaignId(int campaignId)
        {
            // First throws if no campaign has this id.
            var name = Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == campaignId).CampaignName;
            BoosterDescription.text = Helper.GetLocalizationString(name + "_description");
        }
    }
}
