/*
 * Opens the daily-quest or achievement window. Each method has WindowManager load the window
 * first, and only then reads the controller's static Instance to show and activate it.
 */
using Assets.Scripts.Controllers.UI;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
class WindowOpenerHelper : MonoBehaviour
{
    public void Open()
        {

            WindowManager.Instance.Load(WindowManager.WindowName.DailyQuest);
        DailyQuestWindowController.Instance.Show();
        DailyQuestWindowController.Instance.gameObject.SetActive(true);
    }

    public void OpenAchievementWindow()
    {
        WindowManager.Instance.Load(WindowManager.WindowName.Achievements);
        AchievementWindowController.Instance.gameObject.SetActive(true);
        AchievementWindowController.Instance.Show();
    }
}
}
