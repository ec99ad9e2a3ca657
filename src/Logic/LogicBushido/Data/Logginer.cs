/*
 * Contract for logging in, joining a lobby, closing, and the success-auth callback.
 */
using Assets.Logic.LogicBushido.Data.Rooms;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Data
{
    public interface Logginer
    {
        void LogIn();
        void JoinToLobby();
        void Close();
        void OnSuccessAuth();
    }
}
