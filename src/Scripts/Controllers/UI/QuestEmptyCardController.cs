/*
 * Fills an empty quest slot with when it becomes available, chosen by the slot's number.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    class QuestEmptyCardController : MonoBehaviour
    {
        public Text BeAvailableOn;

        public void Init( int number)
        {
            switch (number)
            {
                case 1:
                    // Slot 1 gets a live countdown from the last daily quest update. Slots 2 and 3
                    // get fixed localized text, and any other number leaves the text unchanged.
                    BeAvailableOn.gameObject.AddComponent< QuestTimer >().Init( Game.I.Me.LastDailyQuestUpdateDate );
                    break;
                case 2:
                    BeAvailableOn.text = Helper.GetLocalizationString( "tomorrow" );
                    break;
                case 3:
                    BeAvailableOn.text = Helper.GetLocalizationString( "2_days" );
                    break;
            }
        }
    }
}
