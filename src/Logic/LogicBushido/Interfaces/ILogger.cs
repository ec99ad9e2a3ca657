/*
 * Logging with key-value or plain messages, and exception text passed as a string.
 */
namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface ILogger
    {
        void Log(string key, string value);
        void Log(string value);
        void LogException(string exception);
    }
}
