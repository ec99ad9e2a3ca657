/*
 * Fills a daily quest card from the quest's progress and from static data looked up by quest id.
 * It also decides whether the replace button, the starter help and the update effect appear.
 * InitComplete shows the same card in its finished state.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.DailyQuests;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    internal class QuestCardController : MonoBehaviour
    {
        public Text Description;
        public Text QuestName;
        public Text Progress;
        public Text RewardCount;
        public Image QuestImage;
        public Animator Rayes;
        public GameObject Update;
        public GameObject Complete;
        public Button ReplaceButton;
        public GameObject StartQuestHelpButton;
        public StarterQuestHelpController StarterQuestHelpController;

        public void Init( DailyQuest quest )
        {
            DailyQuestStatic questStaticData = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == quest.QuestId);
            // Time since the player's last quest replacement, used for the 12-hour rule below.
            TimeSpan elapsed = DateTime.Now.Subtract(Game.I.Me.LastDailyQuestReplaceDate);

            QuestImage.sprite = BushidoAssetManager.Instance.GetSprite(Game.I.QuestData.QuestsTypes.First(x => x.Type == questStaticData.Type).ImageName);

            // Starter help appears for starter quests except this one quest id.
            if (questStaticData.Type == QuestType.Start && questStaticData.QuestId != "5926e742a1d5711d647ea1e2")
            {
                StartQuestHelpButton.SetActive(true);
                StarterQuestHelpController.Init(quest);
            }

            // Replacement needs a replaceable quest type and at least 12 hours since the last
            // replacement. At 11 h 59 min, Hours is 11 and the button is hidden; at 12 h, or once
            // a full day has passed, it is shown.
            if (Game.I.QuestData.QuestsTypes.FirstOrDefault(x => x.Type == questStaticData.Type).CanReplace == true && (elapsed.Days != 0 || elapsed.Hours > 11))
            {
                ReplaceButton.gameObject.SetActive(true);
                // The click asks the emitter to replace this quest by its id.
                ReplaceButton.onClick.AddListener(() => GameState.Instance.Emiter.ReplaceQuest(quest.QuestId));
            }
            else
            {
                ReplaceButton.gameObject.SetActive(false);
            }

            // The update effect plays once. Clearing the flag on the quest keeps a later Init from
            // repeating it.
            if (quest.Update)
            {
                Rayes.gameObject.SetActive(true);
                Update.gameObject.SetActive(true);
                Rayes.Play("EndBatllteRay");
                quest.Update = false;
            }
            else
            {
                Rayes.gameObject.SetActive(false);
                Update.gameObject.SetActive(false);
            }
            Description.text = Helper.GetLocalizationString(questStaticData.QuestDescription);
            QuestName.text = Helper.GetLocalizationString(questStaticData.QuestName);
            // Reads as the localized label followed by counter/target, for example "3/5".
            Progress.text = Helper.GetLocalizationString("dq_complete") + " " + quest.ConditionCounter + "/" + questStaticData.CounterToComplete;
            RewardCount.text = questStaticData.RewardData.ToString();
        }

        public void InitComplete( string questId )
        {
            var questStaticData = Game.I.QuestData.QuestsList.FirstOrDefault(x => x.QuestId == questId);
            Description.text = Helper.GetLocalizationString(questStaticData.QuestDescription);
            QuestName.text = Helper.GetLocalizationString(questStaticData.QuestName);
            Progress.text = Helper.GetLocalizationString("dq_complete");
            RewardCount.text = questStaticData.RewardData.ToString();

            // A finished quest offers no replacement and shows the Complete marker.
            ReplaceButton.gameObject.SetActive( false );
            Complete.SetActive( true );
        }
    }
}
