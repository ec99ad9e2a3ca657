/*
 * Sends validator messages over the shared socket: a login event carrying a fixed password, and a
 * validation-result event with a JSON payload built by the caller.
 */
using Assets.Logic.JSONObject;
using Assets.Scripts.Core;

namespace Assets.Scripts.ValidatorConnections
{
    public class ValidatorEmitController
    {
        public static void LogInValidator()
        {
            const string password = "VALIDATOR_PASSWORD_PLACEHOLDER";
            var data = new JSONObject();
            data.AddField("password", password);
            ServiceState.Instance.Socket.Emit("ValidatorLogIn", data);
        }

        public static void SendValidationResult(JSONObject data)
        {
            ServiceState.Instance.Socket.Emit("ValidationResult", data);
        }
    }
}
