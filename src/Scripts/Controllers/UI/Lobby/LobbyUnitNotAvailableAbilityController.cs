/*
 * Stores the level at which an ability becomes available, set through Init; it defaults to -1.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class LobbyUnitNotAvailableAbilityController : MonoBehaviour
    {

        public int LevelAvailable = -1;

        public void Init(int level)
        {
            LevelAvailable = level;
        }
    }
}
