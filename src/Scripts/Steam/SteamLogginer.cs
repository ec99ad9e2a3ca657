/*
 * Logs in through Steam. The constructor registers the ticket callback, and LogIn requests an auth
 * session ticket once per session. When the callback fires, the filled ticket bytes become a
 * lowercase hex token that is sent with LogInBySteamId and later reused by JoinToLobby. Each LogIn
 * call also moves the menu forward once GameState reports all data ready. Close clears the token
 * and the request flag so the next LogIn fetches a new ticket.
 */
using System;
using UnityEngine;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Steam
{
    public class SteamLogginer : Logginer
    {
        protected Steamworks.Callback<Steamworks.GetAuthSessionTicketResponse_t> m_GetAuthSessionTicketResponse;
        
        /// <summary>
        /// Buffer of 512 bytes; m_pcbTicket receives how many of them Steam filled.
        /// </summary>
        private byte[] m_Ticket;
        private uint m_pcbTicket;
        private Steamworks.HAuthTicket m_HAuthTicket;
        /// <summary>
        /// Stops repeated LogIn calls from requesting more tickets until Close.
        /// </summary>
        private bool _isGetSession;
        private string _steamToken = string.Empty;
        public SteamLogginer()
        {

            m_GetAuthSessionTicketResponse = Steamworks.Callback<Steamworks.GetAuthSessionTicketResponse_t>.Create(OnGetAuthSessionTicketResponse);

            m_Ticket = new byte[512];

        }

        public void LogIn()
        {
            if (!_isGetSession)
            {
                _isGetSession = true;
                m_HAuthTicket = Steamworks.SteamUser.GetAuthSessionTicket(m_Ticket, m_Ticket.Length, out m_pcbTicket);
            }


            // The second check runs right after this one, so if initialising makes
            // MainContollsReady true, the same call continues to the start screen.
            if (GameState.Instance.AllDataReady && MenuController.I != null && !MenuController.I.MainContollsReady)
            {
                MenuController.I.ShowAllControlls();
                MenuController.I.InitMainControlls();
            }

            if (GameState.Instance.AllDataReady && MenuController.I != null && MenuController.I.MainContollsReady)
            {
                Controllers.UI.Loader.LoaderController.I.Hide();
                // On the first profile view, the profile opens on the Kamon tab with its tabs
                // hidden. Closing it restores the tabs and start controls and records the action,
                // so it is not shown again.
                if (AccountAction.Exists(AccountAction.Type.ViewProfile) && !AccountAction.PlayerIsDoneAction(AccountAction.Type.ViewProfile))
                {
                    BackgroundController.I.Show();
                    Controllers.WindowManager.Instance.Load(Controllers.WindowManager.WindowName.PlayerProfile);
                    ProfileWindowController.I.SetOnCloseAction(() =>
                    {
                        MainMenuController.I.ShowStartControlls();
                        ProfileWindowController.I.TabsGroup.alpha = 1;
                        BackgroundController.I.Hide();
                        AccountAction.Do(AccountAction.Type.ViewProfile);
                    });
                    ProfileWindowController.I.TabsGroup.alpha = 0;
                    ProfileWindowController.I.SuperShow(ProfileWindowController.ContentType.Kamon);
                }
                else
                {
                    MainMenuController.I.ShowStartControlls();
                }
            }

        }

        public void JoinToLobby()
        {
            // Sends the stored token; it is empty if the ticket callback has not run yet.
            Helper.SendAction(ServiceState.Instance.SocketCloud, "JoinToLobbyBySteamId", new Assets.Logic.JSONObject.JSONObject(Utils.ToJson(_steamToken)), true);
        }

        private void OnGetAuthSessionTicketResponse(Steamworks.GetAuthSessionTicketResponse_t pCallback)
        {
            // Only the first response per session is used; later ones are ignored until Close
            // clears the token.
            if (_steamToken != string.Empty)
            {
                return;
            }

            // An invalid handle is only logged; the token is still built and sent.
            if (m_HAuthTicket == Steamworks.HAuthTicket.Invalid)
            {
                Debug.LogError("Bad ticket");
            }
            
            // Only the m_pcbTicket bytes Steam filled in are hex-encoded into the token.
            _steamToken = BitConverter.ToString(m_Ticket, 0, (int)m_pcbTicket).Replace("-", String.Empty).ToLowerInvariant();
            // Example: ticket bytes 0x0A and 0xFF give the token "0aff", which is then emitted to
            // the server.
            GameState.Instance.Emiter.LogInBySteamId(_steamToken);
        }

        public void Close()
        {
            _isGetSession = false;
            _steamToken = string.Empty;
        }

        public void OnSuccessAuth()
        {
          
        }
    }
}
