/*
 * Fills a starter quest's help popup using the quest's queue position, formatted as two digits, to
 * find both a sprite and a localization key. With a sprite it shows the image and the small
 * dialog. Without one it hides both and writes the text into the big dialog.
 */
using System.Linq;
using Assets.Logic.LogicBushido.DailyQuests;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class StarterQuestHelpController : MonoBehaviour
    {
        public Text Dialog;
        public Text DialogBig;
        public Image Image;

        public void Init(DailyQuest quest)
        {
            var quest_static = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == quest.QuestId);

            if (quest_static == null)
            {
                // Quests missing from the static list leave the popup unchanged.
                return;
            }

            // Queue position 3 gives starterquest_03 and sq_03_help.
            var sprite = BushidoAssetManager.Instance.GetSprite(string.Format("starterquest_{0:00}", quest_static.QueuePosition));

            if (sprite == null)
            {
                Dialog.gameObject.SetActive(false);
                Image.gameObject.SetActive(false);
                DialogBig.gameObject.SetActive(true);
                DialogBig.text = Helper.GetLocalizationString(string.Format("sq_{0:00}_help", quest_static.QueuePosition));
            }
            else
            {
                Image.sprite = sprite;
                Dialog.text = Helper.GetLocalizationString(string.Format("sq_{0:00}_help", quest_static.QueuePosition));
            }
        }
    }
}
