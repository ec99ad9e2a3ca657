/*
 * Applies the screen resolution once, on start. An unset saved height of -1 is first filled with
 * the last entry of Screen.resolutions. Full-screen mode always uses that last entry and ignores
 * the saved values, while windowed mode uses the saved width and height. An empty resolution list
 * makes the indexing throw, and the exception is logged.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class ResolutionSetter : MonoBehaviour
    {
        void Start()
        {
            try
            {
                if (Game.I.Settings.ResolutionHight == -1)
                {
                    Game.I.Settings.ResolutionWidth = Screen.resolutions[Screen.resolutions.Length - 1].width;
                    Game.I.Settings.ResolutionHight = Screen.resolutions[Screen.resolutions.Length - 1].height;
                }
                if (Game.I.Settings.FullScreen)
                {
                    Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
                }
                else
                {
                    Screen.SetResolution(Game.I.Settings.ResolutionWidth, Game.I.Settings.ResolutionHight, false);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
