/*
 * Holds game-wide state behind one lazily created shared instance, Game.I: configuration, quests,
 * maps, rating, campaigns, arena data, the local player and the settings. Nothing here fills these
 * fields; callers assign them.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System;

using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Data
{
    public class Game
    {
        private static Game _instance;

        public Game()
        {
        }

        public static Game I
        {
            get
            {
                return _instance ?? (_instance = new Game());
            }
        }

        public Dictionary<string, string> ChestsImages = new Dictionary<string, string>();  
        public ConfigData Config;
        public QuestConfig QuestData;
        public MapsStorage Maps;
        private GameSettings _settings;
        public RatingConfig RatingConfig;
        public CampaignData Campaigns;
        public ArenaData Arena;
		public List<PlayerArenaRating> ArenaRating = null;
		public TimeSpan DeltaTimeWithServer;


        /// <summary>
        /// When no settings were set, the first read creates defaults. Assigning null makes the
        /// next read create fresh defaults.
        /// </summary>
        public GameSettings Settings
        {
            get
            {
                return _settings ?? (_settings = new GameSettings());
            }
            set
            {
                _settings = value;
            }
        }

        public DateTime ServerTime
        {
            get
            {
                // Local clock plus the stored offset. For example, with the server five minutes
                // ahead the offset is +5 min and this returns local time plus five minutes. Until
                // the offset is set it is zero, so this equals DateTime.Now.
                return (DateTime.Now + DeltaTimeWithServer);
            }
        }

        private PlayerData _me;

        public PlayerData Me
        {
            get
            {
                return _me;
            }
            set
            {
                // Assignment goes through SetMe, which only stores the value.
                SetMe(value);
            }
        }

        private void SetMe(PlayerData value)
        {
            _me = value;
        }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public string Id = null;
    }
}
