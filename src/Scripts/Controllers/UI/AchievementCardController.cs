/*
 * Fills one achievement card from an Achievement value: its icon, localized name and description,
 * progress clamped to the target, coin reward from config and a completed marker.
 */
using UnityEngine;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
	class AchievementCardController : MonoBehaviour {
		public Text Description;
		public Text QuestName;
		public Text Progress;
		public Text RewardCount;
		public Image AchievementImage;
		public Animator Rayes;
		public GameObject Complete;

		public void Init(Achievement achievement)
		{
			// The value is zero-padded to two digits, so achievement 7 loads "ach_07". A missing
			// sprite leaves the previous image in place.
			var spriteToLoad = BushidoAssetManager.Instance.GetSprite(string.Format("ach_{0:00}", (int)achievement));
			if (spriteToLoad != null)
				this.AchievementImage.sprite = spriteToLoad;

			Description.text = Helper.GetLocalizationString(string.Format("ach_{0:00}_description", (int)achievement));
			QuestName.text = Helper.GetLocalizationString(string.Format("ach_{0:00}_name", (int)achievement));

			var currentAchievementCount = GameState.Instance.Achievement.GetAchievementCurrent(achievement);
			var maxAchievementCount = CrossAchievement.GetMaxCountForAchievement(achievement);
			
			// Progress beyond the target is shown as the target, so 12 of 10 shows as 10/10.
			if (currentAchievementCount > maxAchievementCount)
				currentAchievementCount = maxAchievementCount;
			
			Progress.text = Helper.GetLocalizationString(string.Format("{0}: {1}/{2}", Helper.GetLocalizationString("dq_complete"), currentAchievementCount, maxAchievementCount));
			RewardCount.text = Game.I.Config.Achievements[(int)achievement].CoinsCount.ToString();
			Complete.SetActive(GameState.Instance.Achievement.IsAchievementComplete(achievement));
		}
	}
}
