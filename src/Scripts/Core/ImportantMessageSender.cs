/*
 * Queues actions and sends them in batches. A coroutine wakes every CheckPingTimeout seconds,
 * which is 3 by default. If SocketConnection.Ping is set, it sends everything queued so far
 * through ServiceState's socket. If not, it sends a ping and tries again on the next tick. Send
 * pings right away and only enqueues, so it needs Awake to have set Instance first.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Core
{
	public class ImportantMessageSender : MonoBehaviour
	{
		private Queue messagesQueue;

		public float CheckPingTimeout = 3;
		public static ImportantMessageSender Instance { get; private set; }

		void Awake()
		{
			Instance = this;
			messagesQueue = new Queue();
			StartCoroutine(HandleQueueCoroutune());
		}

		public static void Send(string actionName, JSONObject data)
		{
			GameState.Instance.Emiter.Ping();
			var message = new KeyValuePair<string, JSONObject>(actionName, data);
			Instance.messagesQueue.Enqueue(message);
		}

		private void HandleQueue()
		{
			// The count is read once, so messages added while the loop runs wait for the next
			// tick.
			var count = messagesQueue.Count;
			for (var i = 0; i < count; i++)
			{
				var message = (KeyValuePair<string, JSONObject>) messagesQueue.Dequeue();
				Helper.SendAction(ServiceState.Instance.Socket, message.Key, message.Value, true);
			}
		}

		private IEnumerator HandleQueueCoroutune()
		{
			yield return new WaitForSeconds(CheckPingTimeout);
		
			if (SocketConnection.Ping)
			{
				HandleQueue();
			}
			else
			{
				GameState.Instance.Emiter.Ping();
			}
			
			// Each tick starts a new coroutine, which repeats the cycle for as long as the
			// component exists.
			StartCoroutine(HandleQueueCoroutune());
		}
	}
}
