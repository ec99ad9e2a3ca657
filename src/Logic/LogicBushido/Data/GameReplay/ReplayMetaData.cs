/*
 * Describes a stored replay for browsing: both players' names, battle type, rating, level,
 * campaign id, whether a vote was cast, upload and replay dates, and two ids. SortType names three
 * orderings: popular, new and own.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using System;

namespace Assets.Logic.LogicBushido.Data.GameReplay
{
    public class ReplayMetaData
    {
        public enum SortType
        {
            Popular,
            New,
            Self
        }

        private string _leftName;
        private string _rightName;
        private string _replayId;
        private BattleType _battleType;
        private int _raiting;
        private int _level;
        private int _campaignId;
        private bool _voted;

        public DateTime UploadDate;
        public DateTime ReplayDate;
        /// <summary>
        /// Kept separate from ReplayId; ReplayGetterData carries this id alongside the metadata.
        /// </summary>
        public string DatabaseReplayId;

        public int CampaignId
        {
            get { return _campaignId; }
            set { _campaignId = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public bool Voted
        {
            get { return _voted; }
            set { _voted = value; }
        }

        /// <summary>
        /// Integer rating; ReplayGetterData holds its own float Rating next to this metadata.
        /// </summary>
        public int Raiting
        {
            get { return _raiting; }
            set { _raiting = value; }
        }

        public BattleType BattleType
        {
            get { return _battleType; }
            set { _battleType = value; }
        }

        /// <summary>
        /// id реплея
        /// </summary>
        public string ReplayId
        {
            get { return _replayId; }
            set { _replayId = value; }
        }

        public string LeftName
        {
            get { return _leftName; }
            set { _leftName = value; }
        }

        public string RightName
        {
            get { return _rightName; }
            set { _rightName = value; }
        }
    }
}
