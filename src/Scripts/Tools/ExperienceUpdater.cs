/*
 * Copies the player's experience value into the attached Text on each FixedUpdate, reading
 * Game.I.Me directly.
 */
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public class ExperienceUpdater : MonoBehaviour
    {
        private Text _text;

        private void Awake()
        {
            _text = gameObject.GetComponent<Text>();
        }

        private void FixedUpdate()
        {
            _text.text = Game.I.Me.Experience.ToString();
        }
    }
}
