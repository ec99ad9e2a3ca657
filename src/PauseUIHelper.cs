/*
 * Slides the battle HUD off screen to pause or hide the interface, and back on to resume, using
 * DOTween moves of Offset local units. Each move is relative to the element's current local
 * position, so every hide has to be matched by one show or the elements drift by Offset each time.
 * Pause, and HideInterface with its caller-given duration, put only one completion callback on the
 * Setting tween; that callback deactivates the HUD and, for Pause, shows the decor bars and slides
 * them in. UnPause first completes any running slides so that positions and the pause state are
 * settled before it reverses them. The camera position is saved on hiding and restored on showing.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using DG.Tweening;
using UnityEngine;


public class PauseUIHelper : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and set to null in OnDestroy, so it is null once the instance is
    /// destroyed.
    /// </summary>
    public static PauseUIHelper I;
    public GameObject CharGO;
    public GameObject EmotionsBar;
    public GameObject BattleHistory;
    public GameObject EndTurnGO;
    public GameObject Moral;
    public GameObject CardHand;
    public GameObject CardMiddleHud;
    public GameObject Setting;

    public GameObject PauseDecor;
    public GameObject PauseTop;
    public GameObject PauseBottom;

    /// <summary>
    /// Distance in local units for every slide, for example CharGO at x=100 goes to x=-350 on Pause
    /// and back to 100 on UnPause.
    /// </summary>
    public int Offset = 450;
    public float Duration = 0.5f;

    private void Awake()
    {
        I = this;
    }

    private void OnDestroy()
    {
        I = null;
    }

    /// <summary>
    /// The HUD is only deactivated when the Setting tween completes. Calling Pause again before
    /// UnPause shifts every element by a further Offset.
    /// </summary>
    public void Pause()
    {
        Debug.Log("Pause game");
        AnimationViewController.I.SaveCameraPosition();
        AnimationViewController.I.HideHealthBars();
        MapViewController.I.HideAllServiceInfo();
        MapViewController.I.HideAvalibleMove();
        MapViewController.I.HideMoveArea(true);

        CharGO.transform.DOLocalMoveX(CharGO.transform.localPosition.x - Offset, Duration);
        EndTurnGO.transform.DOLocalMoveX(EndTurnGO.transform.localPosition.x + Offset, Duration);
        Moral.transform.DOLocalMoveY(Moral.transform.localPosition.y - Offset, Duration);
        CardHand.transform.DOLocalMoveY(CardHand.transform.localPosition.y - Offset, Duration);
        CardMiddleHud.transform.DOLocalMoveY(CardMiddleHud.transform.localPosition.y - Offset, Duration);
        // Only this tween has a completion callback. All six tweens share Duration, so they end
        // together, and SetPauseActive(true) then deactivates the HUD and starts the decor slide.
        Setting.transform.DOLocalMoveX(Setting.transform.localPosition.x + Offset, Duration).OnComplete(() =>
        {
            SetPauseActive(true);
        });
    }

    public void UnPause()
    {
        Debug.Log("Unpause game");
        // Finish any slide-out still running so positions and the pause state are settled.
        CharGO.transform.DOKill(true);
        EndTurnGO.transform.DOKill(true);
        Moral.transform.DOKill(true);
        CardHand.transform.DOKill(true);
        CardMiddleHud.transform.DOKill(true);
        Setting.transform.DOKill(true);
        // The completed slide-out has just started the decor bars' slide; finish it too.
        PauseBottom.transform.DOKill(true);
        PauseTop.transform.DOKill(true);
        // Reactivates the HUD and slides the decor bars back by Offset from where the completed
        // slide left them.
        SetPauseActive(false);
        AnimationViewController.I.ShowHealthBars();
        MapViewController.I.ShowSelectedUnitAvailableMove();
        MapViewController.I.HideMoveArea(false);

        // Positions are read after the DOKill calls above, so each element starts from its
        // off-screen spot and returns by Offset.
        CharGO.transform.DOLocalMoveX(CharGO.transform.localPosition.x + Offset, Duration);
        EndTurnGO.transform.DOLocalMoveX(EndTurnGO.transform.localPosition.x - Offset, Duration);
        Moral.transform.DOLocalMoveY(Moral.transform.localPosition.y + Offset, Duration);
        CardHand.transform.DOLocalMoveY(CardHand.transform.localPosition.y + Offset, Duration);
        CardMiddleHud.transform.DOLocalMoveY(CardMiddleHud.transform.localPosition.y + Offset, Duration);
        Setting.transform.DOLocalMoveX(Setting.transform.localPosition.x - Offset, Duration);

        // Restores the camera position saved by SaveCameraPosition in Pause or HideInterface.
        AnimationViewController.I.BackCameraPosition();
    }

    /// <summary>
    /// Works like Pause but takes its duration from second. It also hides the battle history (when
    /// present) and the emotions bar, and deactivates CardMiddleHud at once. The completion
    /// callback runs SetInterfaceActive, which leaves the pause decor untouched.
    /// </summary>
    public void HideInterface(float second)
    {
        Debug.Log("HideInterface");
        AnimationViewController.I.SaveCameraPosition();
        AnimationViewController.I.HideHealthBars();
        MapViewController.I.HideAllServiceInfo();
        MapViewController.I.HideAvalibleMove();
        MapViewController.I.HideMoveArea(true);
        // The battle history controller may be absent, so it is checked for null here; the
        // emotions controller is not checked.
        if (BattleHistoryController.Instance != null)
        {
            BattleHistoryController.Instance.Hide();
        }
        EmotionsController.Instance.Hide();
        CardMiddleHud.SetActive(false);

        CharGO.transform.DOLocalMoveX(CharGO.transform.localPosition.x - Offset, second);
        EndTurnGO.transform.DOLocalMoveX(EndTurnGO.transform.localPosition.x + Offset, second);
        Moral.transform.DOLocalMoveY(Moral.transform.localPosition.y - Offset, second);
        CardHand.transform.DOLocalMoveY(CardHand.transform.localPosition.y - Offset, second);
        CardMiddleHud.transform.DOLocalMoveY(CardMiddleHud.transform.localPosition.y - Offset, second);
        Setting.transform.DOLocalMoveX(Setting.transform.localPosition.x + Offset, second).OnComplete(() =>
        {
            SetInterfaceActive(true);
        });
    }

    /// <summary>
    /// Moves the history panel left by Offset; ShowBattleHistory moves it back, so the two calls
    /// have to stay paired.
    /// </summary>
    public void HideBattleHistory()
    {
        BattleHistory.transform.DOLocalMoveX(BattleHistory.transform.localPosition.x - Offset, Duration);
    }

    public void ShowBattleHistory()
    {
        BattleHistory.transform.DOLocalMoveX(BattleHistory.transform.localPosition.x + Offset, Duration);
    }

    public void ShowInterface(float second)
    {
        Debug.Log("ShowInterface");
        // Reactivates the HUD before it slides back so the movement is visible.
        SetInterfaceActive(false);

        AnimationViewController.I.ShowHealthBars();
        MapViewController.I.ShowSelectedUnitAvailableMove();
        MapViewController.I.HideMoveArea(false);
        if (BattleHistoryController.Instance != null)
        {
            BattleHistoryController.Instance.Show();
        }

        EmotionsController.Instance.Show();
        CardMiddleHud.SetActive(true);

        CharGO.transform.DOLocalMoveX(CharGO.transform.localPosition.x + Offset, second);
        EndTurnGO.transform.DOLocalMoveX(EndTurnGO.transform.localPosition.x - Offset, second);
        Moral.transform.DOLocalMoveY(Moral.transform.localPosition.y + Offset, second);
        CardHand.transform.DOLocalMoveY(CardHand.transform.localPosition.y + Offset, second);
        CardMiddleHud.transform.DOLocalMoveY(CardMiddleHud.transform.localPosition.y + Offset, second);
        Setting.transform.DOLocalMoveX(Setting.transform.localPosition.x - Offset, second);

        AnimationViewController.I.BackCameraPosition();
    }

    public void ToggleEmotionsBar(bool show)
    {
        // With show true the bar moves left by Offset, otherwise right, for example from x=0 to
        // x=-450 when shown.
        EmotionsBar.transform.DOLocalMoveX(EmotionsBar.transform.localPosition.x + (show ? -Offset : Offset), Duration);
    }

    /// <summary>
    /// A true argument deactivates the five HUD objects. CardMiddleHud is not among them, because
    /// HideInterface and ShowInterface switch it directly.
    /// </summary>
    private void SetInterfaceActive(bool isPause)
    {
        CharGO.gameObject.SetActive(!isPause);
        EndTurnGO.gameObject.SetActive(!isPause);
        Moral.gameObject.SetActive(!isPause);
        CardHand.gameObject.SetActive(!isPause);
        Setting.gameObject.SetActive(!isPause);
    }

    /// <summary>
    /// Does the same HUD switch as SetInterfaceActive and also shows or hides PauseDecor. On pause
    /// it moves PauseBottom up and PauseTop down by Offset, and the reverse on resume.
    /// </summary>
    private void SetPauseActive(bool isPause)
    {
        CharGO.gameObject.SetActive(!isPause);
        EndTurnGO.gameObject.SetActive(!isPause);
        Moral.gameObject.SetActive(!isPause);
        CardHand.gameObject.SetActive(!isPause);
        Setting.gameObject.SetActive(!isPause);
        PauseDecor.SetActive(isPause);

        if (isPause)
        {
            PauseBottom.transform.DOLocalMoveY(PauseBottom.transform.localPosition.y + Offset, Duration);
            PauseTop.transform.DOLocalMoveY(PauseTop.transform.localPosition.y - Offset, Duration);
        }
        else
        {
            PauseBottom.transform.DOLocalMoveY(PauseBottom.transform.localPosition.y - Offset, Duration);
            PauseTop.transform.DOLocalMoveY(PauseTop.transform.localPosition.y + Offset, Duration);
        }
    }
}
