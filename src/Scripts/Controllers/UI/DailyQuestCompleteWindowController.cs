/*
 * Shows a window for a just-completed daily quest with a single quest card, a level-up sound and a
 * blur setting. Awake registers the static Instance, hides the window and wires both close buttons
 * to Hide. Awake and Show catch any exception and pass it to the game logger instead of letting it
 * propagate.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    internal class DailyQuestCompleteWindowController : BaseWindowController
    {
        public GameObject QuestPrefab;
        public Transform Grid;
        public Button CloseButton;
        public Button CloseButton2;
        public static DailyQuestCompleteWindowController Instance;
        private GameAudioSourceController _levelups;

        private void Awake()
        {
            try
            {
                Instance = this;
                gameObject.SetActive(false);

                CloseButton.onClick.AddListener(() =>
                {
                    Hide();
                });

                CloseButton2.onClick.AddListener(() =>
                {
                    Hide();
                });
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void Show(string questId)
        {
            try
            {
                // These two quest ids open without the background blur; every other id uses it.
                if (questId == "5926e742a1d5711d647ea1db" || questId == "5926e742a1d5711d647ea1dc")
                {
                    UseBlur = false;
                }
                else
                {
                    UseBlur = true;
                }
                if (_levelups == null)
                {
                    // Created once on the audio controller's object and reused by later calls.
                    _levelups = AudioController.I.gameObject.AddComponent<GameAudioSourceController>().Init("battle_levelups", AudioType.EffectOnce);
                }
                // Clears the previous card so that the grid holds only this quest.
                Helper.DeleteAllChild(Grid.gameObject);
                GameObject go = Instantiate(QuestPrefab);
                go.GetComponent<QuestCardController>().InitComplete(questId);
                go.transform.SetParent(Grid);
                // SetParent keeps the world transform by default, so the scale is reset to 1 after
                // reparenting.
                go.transform.localScale = new Vector3(1,1);
                Show();
                _levelups.Play();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

    }
}
