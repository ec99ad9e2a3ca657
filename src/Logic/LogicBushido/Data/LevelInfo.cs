/*
 * Value-type record for one account level: experience, league type, reward data, and win and lose
 * bonuses. As a struct, it is copied on assignment.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Logic.LogicBushido.Data
{
    public struct LevelInfo
    {
        public int Experience;
        public int LeagueType;
        public AccountLevelRewardData Reward;
        public int WinBonus;
        public int LoseBonus;
    }
}
