// Stand-in for the SocketIO plugin's Packet and its engine.io / socket.io packet type enums.
using Assets.Logic.JSONObject;

namespace Assets.SocketIO.Scripts.SocketIO
{
    /// <summary>One decoded frame, as the plugin's Decoder fills it.</summary>
    public partial class Packet
    {
        public EnginePacketType enginePacketType = EnginePacketType.UNKNOWN;
        public SocketPacketType socketPacketType = SocketPacketType.UNKNOWN;
        public string nsp = "/";
        public int id = -1;
        public JSONObject json;
    }

    /// <summary>engine.io packet types, by their wire digit.</summary>
    public enum EnginePacketType
    {
        UNKNOWN = -1,
        OPEN = 0,
        CLOSE = 1,
        PING = 2,
        PONG = 3,
        MESSAGE = 4,
        UPGRADE = 5,
        NOOP = 6
    }

    /// <summary>socket.io packet types, by their wire digit.</summary>
    public enum SocketPacketType
    {
        UNKNOWN = -1,
        CONNECT = 0,
        DISCONNECT = 1,
        EVENT = 2,
        ACK = 3,
        ERROR = 4,
        BINARY_EVENT = 5,
        BINARY_ACK = 6,
        CONTROL = 7
    }
}
