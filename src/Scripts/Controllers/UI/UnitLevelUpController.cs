/*
 * Shows one unit's experience gain in a level-up window. It spawns the unit's figure and sets a
 * circular bar instantly to the fill before the gain, then animates it to the current fill. When
 * the unit levelled up, it chains a second animation on the new level and reveals reward icons.
 * SetupProgress turns the tier's cumulative thresholds into a fraction of one level, and
 * CheckAbilityOnLevel picks either a passive ability icon or an active card icon.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class UnitLevelUpController : MonoBehaviour
    {
        public GameObject UnitPrefab;
        public UnityEngine.Transform UnitRoot;
        public Animator animator;
        public GameObject FlagIcon;
        public GameObject AgIcon;
        public GameObject ArIcon;
        public GameObject ThIcon;
        public GameObject AbActiveIcon;
        public GameObject AbPassiveIcon;
        public UICircleProgress Progress;
        private string _unitId;

        /// <summary>
        /// Does nothing when unitId is not among the player's units, so exp and isLevelUp are
        /// ignored for unknown ids.
        /// </summary>
        public void Init(string unitId, int exp, bool isLevelUp)
        {
            if (!Game.I.Me.Army.PlayerUnits.ContainsKey(unitId))
            {
                return;
            }
            string unitCode = Game.I.Me.Army.PlayerUnits[unitId].UnitCode;
            var unitGo = Instantiate(UnitPrefab);
            unitGo.transform.SetParent(UnitRoot, false);
            unitGo.transform.localPosition = Vector3.zero;
            UnitDragController unitController = unitGo.GetComponent<UnitDragController>();
            unitController.Init(unitId);

            int level = Game.I.Me.Army.PlayerUnits[unitId].Level;
            // When the unit levelled up, the first bar is drawn on the previous level; the
            // callback below increments it back.
            if(isLevelUp) level -= 1;
            Progress.ProgressImage.color =
                Helper.Parse(Game.I.Config.UnitQualityColors[(int)Game.I.Me.Army.PlayerUnits[unitId].Quality]);
            Progress.UseAnimation = false;
            // The bar is first set instantly to the fill before the gain (modExp = -exp), then
            // animated to the current fill; toggling UseAnimation between the two calls makes only
            // the second step animate.
            SetupProgress(unitId, unitCode, level, -exp);
            Progress.UseAnimation = true;
            SetupProgress(unitId, unitCode, level, 0);
            if (isLevelUp)
            {
                Progress.SetAfterAnimationAction(() =>
                    {
                        Progress.ClearAction();
                        // Runs once, because ClearAction above stops the callback from firing
                        // again after the second animation. The bar is reset to empty instantly,
                        // then animated to the new level's fill.
                        level++;
                        Progress.UseAnimation = false;
                        Progress.Progress = 0;
                        Progress.UseAnimation = true;
                        SetupProgress(unitId, unitCode, level, 0);
                        FlagIcon.SetActive(true);
                        // Icons are chosen by level + 1 after the increment; for example, a new
                        // level of 2 gives case 3, so the ability check runs for level 2. Any
                        // other value shows only the flag.
                        switch (level + 1)
                        {
                            case 2:
                                AgIcon.SetActive(true);
                                break;
                            case 3:
                                CheckAbilityOnLevel(unitCode, level);
                                break;
                            case 4:
                                ArIcon.SetActive(true);
                                break;
                            case 5:
                                CheckAbilityOnLevel(unitCode, level);
                                break;
                            case 6:
                                ThIcon.SetActive(true);
                                break;
                        }
                        animator.SetBool("isShow", true);
                    });
            }
        }

        private void CheckAbilityOnLevel(string unitCode, int level)
        {
            // A passive ability for this level takes priority; the active card icon is shown only
            // when no ability is configured, so at most one of the two icons appears.
            if (Game.I.Config.Units[unitCode].UpgradeAbilityId.ContainsKey(level))
            {
                AbPassiveIcon.SetActive(true);
                AbPassiveIcon.GetComponent<TooltipTarget>().Data =
                    Logic.LogicBushido.Abilities.Ability.GetNameCodeByType(
                        Game.I.Config.Units[unitCode].UpgradeAbilityId[level]);
            }
            else
            {
                if (Game.I.Config.Units[unitCode].UpgradeCardsId.ContainsKey(level))
                {
                    AbActiveIcon.SetActive(true);
                    AbActiveIcon.GetComponent<TooltipTarget>().Data =
                        Game.I.Config.Cards[Game.I.Config.Units[unitCode].UpgradeCardsId[level]].GetNameCode();
                }
            }
        }

        /// <summary>
        /// Sets the bar to the share of experience earned within level, shifted by modExp.
        /// </summary>
        public void SetupProgress(string unitId, string unitCode, int level, int modExp = 0)
        {
            int val = 1;
            int maxVal = 1;
            // When the unit's stored level equals its quality value, the bar stays full at 1/1;
            // this check reads the stored level, not the level argument.
            if (Game.I.Me.Army.PlayerUnits[unitId].Level != (int) Game.I.Me.Army.PlayerUnits[unitId].Quality)
            {
                // ExpNeedForLevel holds cumulative thresholds per level for the unit's tier; First
                // throws if level or level + 1 has no entry.
                int lastLevel =
                    Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[unitCode].Tier].ExpNeedForLevel.First(
                        x => x.Key == level).Value;
                val = Game.I.Me.Army.PlayerUnits[unitId].Experience - lastLevel + modExp;
                // Example: thresholds of 100 for level 2 and 250 for level 3, experience 180 and
                // modExp 0 give val 80 and maxVal 150, so the bar reads about 0.53.
                maxVal =
                    Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[unitCode].Tier].ExpNeedForLevel.First(
                        x => x.Key == level + 1)
                        .Value -
                    Game.I.Config.UnitLevelingInfo[Game.I.Config.Units[unitCode].Tier].ExpNeedForLevel.First(
                        x => x.Key == level)
                        .Value;
            }
            // The float cast avoids integer division; a val below zero or above maxVal is passed
            // to the bar unchanged.
            Progress.Progress = (float)val/maxVal;
        }
    }
}
