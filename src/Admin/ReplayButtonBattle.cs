/*
 * Labels a replay button with the log id, the first and last player names, and the start time.
 * First and Last throw when PlayersLog is empty.
 */
using System.Globalization;
using System.Linq;
using Assets.Logic.LogicBushido.Data.Rooms;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Admin {
    public class ReplayButtonBattle : MonoBehaviour {
        public Text ButtonText;

        /// <summary>
        /// With a single player log, both names shown are the same.
        /// </summary>
        public void Init(RoomLogData roomLog) {
            ButtonText.text = roomLog._id + " " + roomLog.PlayersLog.First().Name + " vs " +
                              roomLog.PlayersLog.Last().Name +
                              " - " + roomLog.StartBattleTime.ToString(CultureInfo.CurrentCulture);
        }
    }
}
