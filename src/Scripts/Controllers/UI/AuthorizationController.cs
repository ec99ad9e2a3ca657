/*
 * Runs the login and registration panels of one authorization window. Show opens one panel with a
 * pop animation, clears its fields and swaps the two switch buttons so only the button for the
 * other panel is visible. Hide shrinks the open panel, then deactivates the window and unloads it
 * through WindowManager. The button handlers validate the fields before sending anything: login
 * asks Emiter for a token, and registration creates an account through SiteSocketConnection once
 * the license toggle is on.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
	public class AuthorizationController : MonoBehaviour {
		public static AuthorizationController I { get; private set; }

		public enum PanelType
		{
			LOGIN,
			REGISTER
		}

		public PanelType StartShowPanel;

		public GameObject Background;
		/// <summary>
		/// Remembers which panel Show opened so that Hide animates the same one.
		/// </summary>
		private PanelType _openPanel;
		public GameObject RegisterPanel;
		public GameObject LoginPanel;
		public Button ShowLoginPanleButton;
		public Button ShowRegisterPanleButton;

		[Header("Register Components")]
		public InputField RegisterEmailField;
		public Text RegisterEmailFieldDescription;
		public InputField RegisterPasswordField;
		public Text RegisterPasswordFieldDescription;
		public InputField RegisterConfirmPasswordField;
		public Text RegisterConfirmPasswordFieldDescription;
		public InputField BetaTestKeyField;
		public Text BetaTestKeyFieldDescription;
		public Toggle LicenseAgreementToggle;

		[Header("Login Components")]
		public InputField LoginEmailField;
		public Text LoginEmailFieldDescription;
		public InputField LoginPasswordField;
		public Text LoginPasswordFieldDescription;

		private void Awake()
		{
			I = this;
			ShowLoginPanleButton.onClick.AddListener(() =>
			{
				Show(AuthorizationController.PanelType.LOGIN);
			});
			ShowRegisterPanleButton.onClick.AddListener(() =>
			{
				Show(AuthorizationController.PanelType.REGISTER);
			});
		}

		public void Show(PanelType panelType)
		{
			// The window may be inactive after Hide, so Show reactivates it.
			if (!this.gameObject.activeSelf)
				gameObject.SetActive(true);
			GameObject openPanel = null;
			_openPanel = panelType;
			switch (panelType)
			{
				case PanelType.REGISTER:
					LoginPanel.SetActive(false);
					RegisterEmailField.text = String.Empty;
					RegisterPasswordField.text = String.Empty;
					RegisterConfirmPasswordField.text = String.Empty;
					BetaTestKeyField.text = String.Empty;
					ShowLoginPanleButton.gameObject.SetActive(true);
					ShowRegisterPanleButton.gameObject.SetActive(false);
					openPanel = RegisterPanel;
					break;
				case PanelType.LOGIN:
					RegisterPanel.SetActive(false);
					LoginEmailField.text = String.Empty;
					LoginPasswordField.text = String.Empty;

					ShowRegisterPanleButton.gameObject.SetActive(true);
					ShowLoginPanleButton.gameObject.SetActive(false);
					openPanel = LoginPanel;
					break;
			}

			// Stops any tween still running on the panel, such as an unfinished shrink, before the
			// pop starts.
			openPanel.transform.DOKill();
			openPanel.transform.localScale = Vector3.zero;
			openPanel.SetActive(true);
			// Overshoots to scale 1.2 in 0.3 s, then settles to 1 in 0.2 s.
			openPanel.transform.DOScale(1.2f, 0.3f).OnComplete(() =>
			{
				openPanel.transform.DOScale(1, 0.2f);
			});
		}

		public void Hide()
		{
			if (!this.gameObject.activeSelf) return;
			var openPanel = _openPanel != PanelType.REGISTER ? LoginPanel : RegisterPanel;
			openPanel.transform.DOKill();
			// Deactivation and unloading wait until the 0.2 s shrink finishes.
			openPanel.transform.DOScale(0, 0.2f).OnComplete(() =>
			{
				openPanel.SetActive(false);
				gameObject.SetActive(false);
				WindowManager.Instance.UnLoad(WindowManager.WindowName.Authorization);
			});
		}

		public void OnLoginButtonClick()
		{
			// The && short-circuits, so the format check runs only when the field is not empty.
			var emailOk = !InputFieldTextValidator.Empty(LoginEmailField, LoginEmailFieldDescription) &&
							 InputFieldTextValidator.ValidEmail(LoginEmailField, LoginEmailFieldDescription);
			var passwordOk = !InputFieldTextValidator.Empty(LoginPasswordField, LoginPasswordFieldDescription) &&
							 InputFieldTextValidator.ValidPassword(LoginPasswordField, LoginPasswordFieldDescription);
			
			if (emailOk)
			{
				if (passwordOk)
				{
					GameState.Instance.Emiter.GetToken(LoginEmailField.text, LoginPasswordField.text);
				}
			}
		}

		public void OnRegisterButtonClick()
		{
			// Each field is validated on its own, so all three get a result before the combined
			// test.
			var emailOk = !InputFieldTextValidator.Empty(RegisterEmailField, RegisterEmailFieldDescription) &&
							 InputFieldTextValidator.ValidEmail(RegisterEmailField, RegisterEmailFieldDescription);
			var passwordOk = !InputFieldTextValidator.Empty(RegisterPasswordField, RegisterPasswordFieldDescription) &&
							 InputFieldTextValidator.ValidPassword(RegisterPasswordField, RegisterPasswordFieldDescription);
			var confirmPasswordOk = !InputFieldTextValidator.Empty(RegisterConfirmPasswordField, RegisterConfirmPasswordFieldDescription) &&
			                        InputFieldTextValidator.ValidPassword(RegisterConfirmPasswordField,
				                        RegisterConfirmPasswordFieldDescription) &&
			                        InputFieldTextValidator.PasswordMatch(RegisterConfirmPasswordField, RegisterPasswordField,
				                        RegisterConfirmPasswordFieldDescription);
			if (!emailOk || !passwordOk || !confirmPasswordOk)
				return;

			// The agreement is checked after the fields; if it is off, a notification window is
			// shown and nothing is sent.
			if (!LicenseAgreementToggle.isOn)
			{
				WindowController.I.Show(Helper.GetLocalizationString("ui_notification_window_title"),
					Helper.GetLocalizationString("loc_you_must_aggree_license_agreement_text"));
				return;
			}
				
			SiteSocketConnection.CreateAccount(RegisterEmailField.text, RegisterPasswordField.text);
		}

		public void OnForgotPassClick()
		{
			// Hides this window before loading and showing the password recovery window.
			Hide();
			WindowManager.Instance.Load(WindowManager.WindowName.ForgotPass);
			ForgotPassWindowController.Instance.Show();
		}
	}
}
