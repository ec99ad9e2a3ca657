/*
 * Confirms an arena entry purchase. Buy sends the buy request only when the player's coins cover
 * the entrance fee, and Cancel closes both this window and the arena lobby panel.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class ArenaBuyWindow : BaseWindowController
    {
        public Button BuyButton;
        public Button CancelButton;

        public static ArenaBuyWindow Instance;

        private void Awake()
        {
            try
            {
                Instance = this;
                CancelButton.onClick.AddListener(() => 
                { 
                    LobbyArenaController.Instance.Hide(); 
                    Hide();
                });
                BuyButton.onClick.AddListener(() =>
                    {
                        // With too few coins nothing is sent and the window stays open; only a
                        // debug line is logged.
                        if (Game.I.Me.Coins >= Game.I.Arena.EntranceFee.Coins)
                        {
                            GameState.Instance.Emiter.BuyArena();
                        }
                        else
                        {
                            Debug.Log("Not enough coins");
                        }
                    });
            }
            catch (System.Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

    }
}
