using Assets.Gamelogic.Data;
using Assets.Gamelogic.Loaders;
using Assets.Gamelogic.MainMenu;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Log;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.TexturedPanel;
using Assets.Scripts.BuildSettings.Loaders;
using Assets.Scripts.GameInternetGUI;
using Assets.Scripts.GameInternetGUI.NewInternet;
using Assets.Scripts.GUI.Arena.Popups;
using Assets.Scripts.GUI.Arena.Rooms.Tables;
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
