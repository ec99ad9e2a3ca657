/*
 * Shows in its Text the time left until 12 hours after a given moment, refreshed every frame.
 */
using System;
using Assets.Logic.LogicBushido.DailyQuests;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    [RequireComponent(typeof(Text))]
    public class QuestTimer : MonoBehaviour
    {
        Text _text;
        private DateTime _toCompleteTimer;
        private TimeSpan _toComplete;

        void Awake()
        {
            _text = GetComponent<Text>();
        }

        public void Init( DateTime InitedTime )
        {
            // The target moment is 12 hours after the given time.
            _toCompleteTimer = InitedTime.AddHours(12);
        }

        void Update()
        {
            _toComplete = _toCompleteTimer.Subtract( DateTime.Now );
            // Shows hours and minutes as two digits each, so 3 h 5 min left gives "03 : 05". Days
            // and seconds are not shown.
            _text.text = string.Format("{0:00} : {1:00}", _toComplete.Hours, _toComplete.Minutes);
        }

    }
}
