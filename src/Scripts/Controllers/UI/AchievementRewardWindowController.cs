/*
 * Shows achievement rewards one at a time through a single window instance. The first reward fills
 * the window at once. Rewards that arrive while it is open are queued in _rewards, and the Ok and
 * Close buttons are rewired to ShowNext. ShowNext takes the oldest queued reward and shows it, and
 * hides the window once the queue is empty. _isShow marks whether a reward is on screen.
 */
using Assets.Scripts.Tools;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Data;

namespace Assets.Scripts.Controllers.UI
{
	public class AchievementRewardWindowController : BaseWindowController {

		public static AchievementRewardWindowController Instance { get; private set; }
		public Text RewardName;
		public Text Description;
		public Text RecieveButtonText;
		public Text CoinsText;
		public Image AchievementImage;
		public Button OkButton;
		public Button CloseButton;

		private bool _isShow = false;
		List<AchievementReward> _rewards = new List<AchievementReward>();

		private void Awake()
		{
			try
			{
				Instance = this;
				// The window starts hidden, and exceptions are logged instead of thrown.
				gameObject.SetActive(false);
				SetOnClickHide();
			}
			catch (System.Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		private void SetOnClickHide()
		{
			if (OkButton != null)
				OkButton.onClick.AddListener(() =>
				{
					_isShow = false;
					this.Hide();
				});
			if (CloseButton != null)
				CloseButton.onClick.AddListener(() =>
				{
					_isShow = false;
					this.Hide();
				});
		}

		public void Show(AchievementReward reward)
		{
			try
			{
				// A reward that arrives while another is on screen waits in the queue.
				if (!_isShow)
				{
					_isShow = true;
					var crossAchievement = reward.GetCrossAchievement();
					RewardName.text = crossAchievement.m_strName;
					Description.text = crossAchievement.m_strDescription;
					CoinsText.text = Game.I.Config.Achievements[reward.AchievementId].CoinsCount.ToString();
					RecieveButtonText.text = Helper.GetLocalizationString("button_receive");
					AchievementImage.sprite = BushidoAssetManager.Instance.GetSprite(string.Format("ach_{0:00}", reward.AchievementId));

					// When more rewards are waiting, closing moves on to the next one instead of
					// hiding.
					if (_rewards.Count > 0)
					{
						SetOnClickNext();
					}
					else
					{
						SetOnClickHide();
					}
					Show();
				}
				else
				{
					_rewards.Add(reward);
					SetOnClickNext();
				}
			}
			catch (System.Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public void SetIcon(Texture2D tex)
		{
			// Uses the whole texture with its pivot at (0,0).
			AchievementImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2());
		}

		private void SetOnClickNext()
		{
			// Existing listeners are removed so a click runs ShowNext only once.
			OkButton.onClick.RemoveAllListeners();
			OkButton.onClick.AddListener(() =>
			{
				ShowNext();
			});

			CloseButton.onClick.RemoveAllListeners();
			CloseButton.onClick.AddListener(() =>
			{
				ShowNext();
			});
		}

		private void ShowNext()
		{
			if (_rewards.Count==0)
			{
				_isShow = false;
				this.Hide();
				return;
			}
			var r = _rewards[0];
			_rewards.Remove(r);
			// Cleared so that Show displays r instead of queueing it again.
			_isShow = false;
			Show(r);
		}
	}
}
