/*
 * Singleton window that lists units which all received the same experience amount. Awake registers
 * the instance and hides the window. Show refreshes the player's kamon, rebuilds the grid with one
 * UnitLevelUpController per unit, then opens the window. Exceptions in either step are logged, not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class UnitLevelUpWindowController : BaseWindowController
    {
        public static UnitLevelUpWindowController Instance { get; private set; }
        public GameObject LevelUpUnitPrefab;
        public Text Title;
        public Text ExperienceCount;
        public GameObject KamonPrefab;
        public RectTransform KamonRoot;
        public UISuperGrid Grid;
        private Dictionary<int, int[]> _places = new Dictionary<int, int[]>();

        /// <summary>
        /// Created lazily on the first Show and reused after that, but re-initialised with the
        /// player's kamon on every Show.
        /// </summary>
        private KamonController _kamonController;

        private void Awake()
        {
            try
            {
                // Instance is set before the object is deactivated, so callers can reach the
                // window while it is hidden.
                Instance = this;
                gameObject.SetActive(false);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public override void Hide()
        {
            base.Hide();
        }

        public void Show(List<KeyValuePair<string, bool>> units, int experience)
        {
            try
            {
                if (_kamonController == null)
                {
                    _kamonController = KamonController.Create(KamonRoot, KamonPrefab);
                }
                _kamonController.Init(Game.I.Me.Kamon);
                // Clearing first stops entries from a previous Show from piling up.
                Grid.Clear();
                ExperienceCount.text = experience.ToString();
                Title.text = Helper.GetLocalizationString("units_level_up_window_title");
                // Each key is a player unit id and each value says whether that unit levelled up;
                // every entry gets the same experience.
                foreach (var level in units)
                {
                    var unitGo = Instantiate(LevelUpUnitPrefab);
                    UnitLevelUpController unitController = unitGo.GetComponent<UnitLevelUpController>();
                    unitController.Init(level.Key, experience, level.Value);
                    Grid.Add(unitGo);
                }

                // Reached only if every entry was built; an exception above is logged and
                // base.Show is skipped.
                base.Show();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

    }

}
