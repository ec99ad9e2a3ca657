/*
 * Slides a lobby panel in and out with a vertical tween, using MainMenuController.I.Animated as a
 * shared lock so that a Show or Hide arriving while another transition runs is ignored. Show
 * activates the object and tweens it in. Unless the menu is in silent init mode, it also plays the
 * open sound, hides the player profile, shows lobby controls, stops camera movement and optionally
 * blurs the UI camera. Hide reverses these steps and deactivates the object only when its tween
 * completes. PlayApplyAudio marks the next Hide so that it skips the close sound.
 */
using System;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	public class LobbyAnimatedController : MonoBehaviour
	{
		public Transform AnimatedControl;

		[Header("LobbyAnimatedController")]
		public bool ShowButtonControlls = true;

		public bool ShowWarbandSelector = true;

		public bool WithBlur;

		private GameObject UICamera;

		protected bool _isActive;

		/// <summary>
		/// Set by PlayApplyAudio and cleared by the next non-silent Hide, which skips the close
		/// sound once so it does not play over the apply sound.
		/// </summary>
		private bool _applayWithClose;

		/// <summary>
		/// Set to true when a hide tween completes; nothing here sets it back to false.
		/// </summary>
		public bool Ready;

		/// <summary>
		/// Set to true when a show tween completes; nothing here sets it back to false.
		/// </summary>
		public bool FullShowed;

		protected GameAudioSourceController _closeWindowAudio;

		protected GameAudioSourceController _openWindowAudio;

		protected GameAudioSourceController _applyAudio;

		private void OnDisable()
		{
			ResourcesManager.Instance.UnloadUnusedResources();
		}

		public virtual void Awake()
		{
			_closeWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("close_win", AudioType.EffectOnce);
			_openWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("open_win", AudioType.EffectOnce);
			// The apply sound is attached to the AudioController object rather than this panel, so
			// deactivating this panel at the end of Hide does not disable that component.
			_applyAudio = AudioController.I.gameObject.AddComponent<GameAudioSourceController>().Init("apply_prostoy", AudioType.EffectOnce);
		}

		public void PlayApplyAudio()
		{
			_applyAudio.Play();
		    _applayWithClose = true;
		}

		public virtual void Show()
		{
			// The call is dropped, not queued, if the panel is already shown or any panel
			// transition still holds the Animated lock.
			if (_isActive || !MainMenuController.I.Animated)
			{
				return;
			}
			if (!base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(true);
			}
			_isActive = true;
			MainMenuController.I.Animated = false;
			// The completion callback releases the Animated lock taken just above.
			AnimatedControl.MoveYOnSize(1, 0.4f, 0f, delegate
			{
				MainMenuController.I.Animated = true;
				FullShowed = true;
			});
			// In silent mode only the tween runs; sound, control toggling, camera and blur are
			// left untouched.
			if (MenuController.I.SilentModeInit)
			{
				return;
			}
			_openWindowAudio.Play();
			// A non-silent Hide calls ToggleControlls again, so each non-silent Show is paired
			// with one non-silent Hide.
			MainMenuController.I.ToggleControlls();
			PlayerProfileController.I.Hide();
			LobbyController.I.ShowControlElements(ShowButtonControlls, ShowWarbandSelector);
			MainMenuController.I.MoveCamera = false;
            EnableBlur();
        }

		public void EnableBlur()
		{
			if (!WithBlur)
			{
				return;
			}
			// The camera is looked up by name on every call, and blur is enabled before
			// PrintScreen renders it once.
			BlurOptimized component = GameObject.Find("CameraUI").GetComponent<BlurOptimized>();
			component.enabled = true;
			PrintScreen.Instance.RenderOne(GameObject.Find("CameraUI").GetComponent<Camera>());
		}

		public virtual void Hide()
		{
			Hide(null);
		}

		public virtual void Hide(Action action)
		{
			if (!_isActive || !MainMenuController.I.Animated)
			{
				return;
			}
			_isActive = false;
			MainMenuController.I.Animated = false;
			AnimatedControl.MoveYOnSize(-1, 0.4f, 0f, delegate
			{
				MainMenuController.I.Animated = true;
				if (action != null)
				{
					action();
				}
				// The caller's action runs before the object is deactivated, so it still sees the
				// panel active.
				base.gameObject.SetActive(false);
				Ready = true;
			});
			if (MenuController.I.SilentModeInit)
			{
				return;
			}
			if (!_applayWithClose)
			{
				_closeWindowAudio.Play();
			}
			_applayWithClose = false;
		    LobbyController.I.HideControlElements(ShowButtonControlls, ShowWarbandSelector);
			MainMenuController.I.ToggleControlls();
			PlayerProfileController.I.Show();
			MainMenuController.I.MoveCamera = true;
			// Hide re-enables the UI camera and turns its blur off, undoing EnableBlur.
			if (WithBlur)
			{
				GameObject.Find("CameraUI").GetComponent<Camera>().enabled = true;
				GameObject.Find("CameraUI").GetComponent<BlurOptimized>().enabled = false;
			}
		}
	}
}
