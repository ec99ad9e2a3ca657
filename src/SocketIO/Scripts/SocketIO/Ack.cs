/*
 * Pairs a packet id with the callback to run when the matching acknowledgement arrives, stamping
 * the local creation time. Invoke passes the reply JSON to the callback, and ToString puts all
 * three fields on one line.
 */
using System;
using Assets.Logic.JSONObject;

namespace Assets.SocketIO.Scripts.SocketIO
{
    public class Ack
    {
        #region Interface

        public int packetId;
        public DateTime time;

        public Ack(int packetId, Action<JSONObject> action)
        {
            this.packetId = packetId;
            this.time = DateTime.Now;
            this.action = action;
        }

        public void Invoke(JSONObject ev)
        {
            this.action(ev);
        }

        public override string ToString()
        {
            return string.Format("[Ack: packetId={0}, time={1}, action={2}]", this.packetId, this.time, this.action);
        }

        #endregion

        #region Private

        private Action<JSONObject> action;
        
        #endregion

    }
}
