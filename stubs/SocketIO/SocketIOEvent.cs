// Stand-in for the SocketIO plugin's SocketIOEvent (an event name with its JSON payload).
using Assets.Logic.JSONObject;

namespace Assets.SocketIO.Scripts.SocketIO
{
    /// <summary>
    /// One event handed to the handlers registered with SocketIOComponent.On. data is the event's
    /// first argument, or null when the server sent none (and for the built-in open, connect,
    /// close, disconnect and error events).
    /// </summary>
    public partial class SocketIOEvent
    {
        internal SocketIOEvent(string name, JSONObject data)
        {
            this.name = name;
            this.data = data;
        }

        internal string name { get; private set; }

        public JSONObject data { get; private set; }
    }
}
