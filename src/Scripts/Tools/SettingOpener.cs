/*
 * Escape toggles the settings menu through MenuController, checked in every frame's Update.
 */
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Setting;
using UnityEngine;

namespace Assets.Scripts.Tools
{
  internal class SettingOpener : MonoBehaviour
  {
    public SettingController SettingController;

    private void Update()
    {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
        MenuController.I.ToggleSetting();
      }
    }
  }
}
