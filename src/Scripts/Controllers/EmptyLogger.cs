/*
 * Implements the logger interface with bodies that do nothing, so every log and exception call is
 * discarded.
 */
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Scripts.Controllers
{
    class EmptyLogger : ILogger
    {
        public void Log(string key, string value)
        {
            
        }

        public void Log(string value)
        {
            
        }

        public void LogException(string exception)
        {
            
        }
    }
}
