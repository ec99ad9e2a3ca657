/*
 * One cell in the turn-order strip: Init fills its toughness text, ally or enemy back and portrait
 * from a unit and keeps that unit, which OnClick later uses to respond to mouse-button release.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class TimeLineUnitInfo : MonoBehaviour
    {
        public Image Back;
        public Image Face;

        public Text Health;

        public Sprite MyBack;
        public Sprite EnemyBack;

        /// <summary>
        /// Set by Init; OnClick reads its id, so a click before Init throws, and the exception is
        /// caught and logged.
        /// </summary>
        private Unit _unit;

        /// <summary>
        /// Инициализировать ячейку.
        /// </summary>
        /// <param name="unit"></param>
        public void Init(Unit unit)
        {
            try
            {
                Health.text = unit.GetGameStat("Toughness").ToString();
                // Enemy units get EnemyBack and all others get MyBack.
                Back.sprite = unit.IsMyEnemy() ? EnemyBack : MyBack;
                _unit = unit;
                Face.sprite = BushidoAssetManager.Instance.GetSprite(String.Format("mm_{0}", unit.UnitCode));
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// При клике на картинку.
        /// </summary>
        public void OnClick()
        {
            try
            {
                // Releasing the left button moves the camera to the unit and highlights it;
                // releasing the right button opens its info panel, and the two checks are
                // independent.
                if (Input.GetMouseButtonUp(0))
                {
                    AnimationViewController.I.MoveCameraToUnit(_unit.UniqId, false, false);
                    MapViewController.I.HighLightUnit(_unit.UniqId);
                }
                if (Input.GetMouseButtonUp(1))
                {
                    CharInfoController.I.OnUnitInfoShow(_unit);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
