// Stand-in for the SocketIO plugin's SocketIOException.
using System;

namespace Assets.SocketIO.Scripts.SocketIO
{
    public partial class SocketIOException : Exception
    {
        public SocketIOException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
