/*
 * Mirrors the player's coin count into the attached Text on every physics step; nothing is written
 * while Game.I.Me is null.
 */
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public class CoinsUpdater : MonoBehaviour
    {
        private Text _text;

        private void Awake()
        {
            _text = gameObject.GetComponent<Text>();
        }

        private void FixedUpdate()
        {
            if (Game.I.Me == null)
                return;

            _text.text = Game.I.Me.Coins.ToString();
        }
    }
}
