/*
 * OnUpdateClick opens the store through iOSTools when it exists, then quits the application either
 * way; Awake exposes the instance statically.
 */
using Assets.Scripts.Apple;
using Assets.Scripts.Controllers.UI;
using UnityEngine;

public class iOSVersionUpdateWindow : BaseWindowController
{
    public static iOSVersionUpdateWindow Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void OnUpdateClick()
    {
        if (iOSTools.Instance != null)
        {
            iOSTools.Instance.OpenMarket();
        }

        Application.Quit();
    }
}
