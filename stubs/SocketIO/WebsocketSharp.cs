// Stand-in for the websocket-sharp pieces bundled with the SocketIO plugin (MessageEventArgs and the Ext string helper).
namespace Assets.SocketIO.WebsocketSharp
{
    /// <summary>A received text frame.</summary>
    public partial class MessageEventArgs
    {
        internal MessageEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; private set; }
    }

    public static partial class Ext
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
