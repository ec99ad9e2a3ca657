/*
 * Plays back the replay chosen in the replay window and keeps the playback controls in step with
 * it. Init must run once the replay scene has loaded. It builds a ReplayPlayer from
 * ReplayWindowController.CurrentReplay, swaps in a non-networked emitter and a client logger, and
 * wires the play, pause, step and back buttons, which all set the same time scale before driving
 * the player. Dice events slow time and then restore it. Exit undoes Init's global changes before
 * returning to the menu.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Bot;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Core;
using Assets.Scripts.Controllers.UI.Setting;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Tools;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
	public class ReplayViewController : MonoBehaviour
	{
		const float DICE_SLOW_SPEED = 0.2f;
		const float MAX_REPLAY_SPEED = 1.5f;
		const float MIN_REPLAY_SPEED = 0.6f;
		public Button PlayButton;
		public Button PauseButton;
		public GameObject SettingsGroup;
		public Button PlayOneButton;
		public Button PlayPrevButton;
		public Scrollbar ScrollBar;
		public Text VSText;

		/// <summary>
		/// Owns the replay state for this scene; every button handler and the scrollbar move it
		/// through Stop, SetStep and InitCurrentStep.
		/// </summary>
		ReplayPlayer _player;

		public static ReplayViewController Instance;

		void Awake ()
		{
			Instance = this;
		}

		public void Init ()
		{
			_player = new ReplayPlayer ();

			var replayMap = ReplayWindowController.CurrentReplay.ReplayMapData;
			var replayHolders = ReplayWindowController.CurrentReplay.HoldersList;

			GameState.Instance.Emiter = new EmptyEmitter ();
			GameState.Instance.Logger = new ClientLogger ();

			// The last entry in PlayersDatas is named first and the first entry second.
			VSText.text = string.Format ("{0} <color=black><b>VS</b></color> {1}",
				replayMap.PlayersDatas.Last ().Value.Name,
				replayMap.PlayersDatas.First ().Value.Name);

			// Map, unit holders and current step are set up in this order before any button can
			// play.
			_player.InitMap (replayMap);
			_player.InitUnitState (replayHolders);
			_player.InitCurrentStep ();
			SetPlayButton (true);
			InitScrollBar ();
			PlayOneButton.onClick.AddListener (() => {
				// Maps the ReplaySpeed setting onto Time.timeScale; for example 50 gives
				// 50/100*0.9+0.6 = 1.05, and 100 gives 1.5, matching MAX_REPLAY_SPEED.
				Time.timeScale = Game.I.Settings.ReplaySpeed / 100f * 0.9f + MIN_REPLAY_SPEED;				
				_player.Stop ();
				_player.PlayOne ();
				SetPlayButton (true);
			});

			PlayButton.onClick.AddListener (() => {
				Time.timeScale = Game.I.Settings.ReplaySpeed / 100f * 0.9f + MIN_REPLAY_SPEED;
				SetPlayButton (false);
				_player.PlayAll ();
			});

			PlayPrevButton.onClick.AddListener (() => {
				Time.timeScale = Game.I.Settings.ReplaySpeed / 100f * 0.9f + MIN_REPLAY_SPEED;
				_player.Stop ();
				SetPlayButton (true);
				// Steps back one step, then rebuilds that step's state and the token views so the
				// board matches it.
				_player.SetStep (_player.GetCurrentStep () - 1);
				_player.InitCurrentStep ();
				_player.ReInitTokenVies ();
			});

			PauseButton.onClick.AddListener (() => {
				Time.timeScale = Game.I.Settings.ReplaySpeed / 100f * 0.9f + MIN_REPLAY_SPEED;
				_player.Stop ();
				SetPlayButton (true);
				_player.InitCurrentStep ();
				_player.ReInitTokenVies ();
			});

			// These handlers are added on each Init and removed in Exit.
			GameEventHolder.Instance.OnShowDiceResult += ShowDiceResult;
			GameEventHolder.Instance.OnHideDiceResult += HideDiceResult;

			GameState.Instance.State = GameState.States.Replay;
		}

		void SetPlayButton (bool playShow)
		{
			PlayButton.gameObject.SetActive (playShow);
			PauseButton.gameObject.SetActive (!playShow);
		}

		void HideDiceResult ()
		{
			Time.timeScale = Game.I.Settings.ReplaySpeed / 100f * 0.9f + MIN_REPLAY_SPEED;
		}

		void ShowDiceResult ()
		{
			// Slow motion applies only when the setting is on; HideDiceResult restores the normal
			// replay speed either way.
			if (Game.I.Settings.DiceSlowMotion) {
				Time.timeScale = DICE_SLOW_SPEED;
			}
		}

		public void OnSettingsClick ()
		{
			if (SettingController.Instance == null) {
				SettingsGroup.SetActive (true);
			} else {
				SettingController.Instance.Toogle ();
			}
		}

		public void Exit ()
		{
			// Time.timeScale is global, so it is reset here; otherwise the menu would keep the
			// replay or dice speed.
			Time.timeScale = 1f;
			GameState.Instance.State = GameState.States.Pause;

			var viewUpdater = new GameViewUpdater ();
			GameState.Instance.ViewUpdater = viewUpdater;

			GameEventHolder.Instance.OnShowDiceResult -= ShowDiceResult;
			GameEventHolder.Instance.OnHideDiceResult -= HideDiceResult;

			// Puts back a socket emitter in place of the EmptyEmitter that Init installed.
			GameState.Instance.Emiter = new EmitControllerSocketIO ();
			LoaderController.I.StartLoad (LoaderController.TypeLoad.MAIN_MENU_LOAD);
			SceneManager.LoadScene ("Menu");
		}

		void InitScrollBar ()
		{
			int count = _player.GetStepCount ();
			ScrollBar.numberOfSteps = count;
			// One handle-sized slice per step, so the bar snaps to numberOfSteps positions.
			ScrollBar.size = 1.0f / count;
		}

		public void SetCurrentStep (int step)
		{
			// Converts a step index to a bar position; with 5 steps, step 2 gives 1/4*2 = 0.5.
			ScrollBar.value = 1.0f / (_player.GetStepCount () - 1) * step;
		}

		public void ChangeValue ()
		{
			// Inverse of SetCurrentStep; with 5 steps, value 0.5 gives floor(0.5*4) = 2.
			var value = ScrollBar.value * (ScrollBar.numberOfSteps - 1);
			int nextStep = (int)Mathf.Floor (value);

			// Does nothing when the bar maps back to the current step, so a bar moved by
			// SetCurrentStep does not stop playback.
			if (_player.GetCurrentStep () != nextStep) {
				_player.Stop ();
				SetPlayButton (true);
				_player.SetStep (nextStep);
				_player.InitCurrentStep ();
				_player.ReInitTokenVies ();
			}			
		}

		void Update ()
		{
			if (Input.mouseScrollDelta != Vector2.zero) {
				MapViewController.I.ZoomMap (Input.mouseScrollDelta.y);
			}
		}

		void OnChange (float value)
		{
			var value2 = value * (ScrollBar.numberOfSteps - 1);
			int nextStep = (int)Mathf.Floor (value2);

			if (_player.GetCurrentStep () != nextStep) {
				_player.Stop ();
				_player.SetStep (nextStep);
				_player.InitCurrentStep ();
			}
		}		
	}
}
