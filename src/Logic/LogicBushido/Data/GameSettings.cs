/*
 * Player settings with defaults: music 50, sound 100, 800 by 600 full screen, "en" localization,
 * and emotions and big objects shown. ReplaySpeed and DiceSlowMotion default to 0 and false.
 * Game.Settings creates these defaults when none are set.
 */
namespace Assets.Logic.LogicBushido.Data
{
	public class GameSettings
	{
		public int MusicVolume = 50;
		public int SoundVolume = 100;
		public string Localization;
        public int ResolutionWidth;
        public int ResolutionHight;
		public int ReplaySpeed;
		public bool FullScreen;
		public bool DisableEmotions;
		public bool HideBigObjects;
	    public bool DiceSlowMotion;

		public GameSettings()
		{
			ResolutionWidth = 800;
			ResolutionHight = 600;
			FullScreen = true;
			Localization = "en";
			DisableEmotions = false;
			HideBigObjects = false;
		}

	    /// <summary>
	    /// Copies each of the ten fields into a new instance, so the copy can be changed on its
	    /// own. A field added later needs its own line here, or the copy keeps the constructor
	    /// default.
	    /// </summary>
	    public static GameSettings Clone(GameSettings setting)
	    {
            GameSettings copySettings = new GameSettings();
            copySettings.Localization = setting.Localization;
            copySettings.MusicVolume = setting.MusicVolume;
            copySettings.SoundVolume = setting.SoundVolume;
            copySettings.ResolutionWidth = setting.ResolutionWidth;
            copySettings.ResolutionHight = setting.ResolutionHight;
            copySettings.FullScreen = setting.FullScreen;
            copySettings.DisableEmotions = setting.DisableEmotions;
            copySettings.HideBigObjects = setting.HideBigObjects;
            copySettings.DiceSlowMotion = setting.DiceSlowMotion;
            copySettings.ReplaySpeed = setting.ReplaySpeed;

	        return copySettings;
	    }
	}
}
