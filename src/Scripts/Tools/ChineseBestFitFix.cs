/*
 * Turns off the Text's best-fit resizing when the localization setting is "sc" and turns it on for
 * any other value. The check is repeated each time the object is enabled.
 */
using System;
using UnityEngine;
using Assets.Logic.LogicBushido.Data;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    [RequireComponent(typeof(Text))]
    class ChineseBestFitFix : MonoBehaviour
    {
        private Text _text;

        private void OnEnable()
        {
            // Until the game config exists, the Text is left as it was.
            if (Game.I.Config == null)
                return;

            if (_text == null)
                _text = GetComponent<Text>();

            if (Game.I.Settings.Localization.Equals("sc"))
            {
                _text.resizeTextForBestFit = false;
            }
            else
            {
                _text.resizeTextForBestFit = true;
            }
        }
    }
}
