/*
 * Parses one websocket text message into a Packet. It reads an engine type digit, then a socket
 * type digit for MESSAGE packets, an optional namespace beginning with '/' and ending at a comma,
 * an optional numeric ack id, and a JSON body. A failed parse is wrapped in a SocketIOException
 * with the raw text, while a bad JSON body alone is only logged. Example: when the first digit is
 * MESSAGE, "42/chat,17[\"a\"]" gives namespace "/chat", id 17 and a JSON array body.
 */
using Assets.Logic.JSONObject;
using Assets.SocketIO.WebsocketSharp;
using System;
using System.Text;
using UnityEngine;

namespace Assets.SocketIO.Scripts.SocketIO
{
    public class Decoder
    {
        #region Interface
        public Decoder() { }


        public Packet Decode(MessageEventArgs e)
        {
            try
            {
                string str = e.Data;

                var packet = new Packet();
                
                int index = 0;


                // Only the first character is the engine type; a non-digit makes Int32.Parse
                // throw, and the outer catch wraps that.
                int engineRaw = Int32.Parse(str.Substring(index, 1));
                packet.enginePacketType = (EnginePacketType)engineRaw;

                // Only MESSAGE packets carry the socket type digit; for other types index stays 0
                // and parsing resumes after the engine digit.
                if (engineRaw == (int)EnginePacketType.MESSAGE)
                {
                    int socketRaw = Int32.Parse(str.Substring(++index, 1));
                    packet.socketPacketType = (SocketPacketType)socketRaw;
                }

                // Two characters or fewer hold only the type digits, with no namespace, id or
                // body.
                if (str.Length <= 2)
                {
                    return packet;
                }

                if (str[index + 1] == '/')
                { // if there is an endpoint
                    var sb = new StringBuilder();
                    // The loop stops with index on the comma; if no comma follows, the rest of the
                    // message becomes the namespace and the check below returns.
                    while (index < str.Length - 1 && str[++index] != ',')
                        sb.Append(str[index]);
                    packet.nsp = sb.ToString();
                }
                else
                {
                    packet.nsp = "/";
                }
                if (index >= str.Length - 1)
                {
                    return packet;
                }
                char next = str[index + 1];
                if (next != ' ' && Char.IsNumber(next))
                {
                    var sb = new StringBuilder();
                    while (index < str.Length - 1)
                    {
                        char c = str[++index];
                        if (Char.IsNumber(c))
                        {
                            sb.Append(c);
                        }
                        else
                        {
                            // Steps back to the last digit so the ++index below lands on the
                            // body's first character.
                            index--;
                            break;
                        }
                    }
                    packet.id = Int32.Parse(sb.ToString());
                }
                // A body is parsed only if at least two characters remain, so a single trailing
                // character is ignored.
                if (++index < str.Length - 1)
                {
                    try
                    {
                        // A malformed body is only logged, and the packet is still returned with
                        // its header fields.
                        packet.json = new JSONObject(str.Substring(index));
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogException(ex);
                    }
                }
                return packet;
            }
            catch (Exception ex)
            {
                throw new SocketIOException("Packet decoding failed: " + e.Data, ex);
            }
        }
        #endregion
    }
}
