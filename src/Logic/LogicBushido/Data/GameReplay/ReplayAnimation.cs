/*
 * Describes one animation in a replay step: its type, up to four string parameters and a First
 * flag.
 */
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Data.GameReplay
{
    public class ReplayAnimation
    {
        public AnimationType AnimationType;
        public string param1;
        public string param2;
        public string param3;
        public string param4;
        public bool First;
    }
}
