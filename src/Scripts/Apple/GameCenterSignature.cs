/*
 * Stub Game Center identity verification: the success delegate fixes the fields a signature would
 * carry, but Generate never calls it and always calls the failure callback with a fixed message.
 */
using UnityEngine;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Core;

namespace Assets.Scripts.Apple
{
	public class GameCenterSignature
	{
		public delegate void OnSucceeded(
			string PublicKeyUrl, 
			ulong timestamp, 
			string signature, 
			string salt, 
			string playerID, 
			string alias, 
			string bundleID);
		public delegate void OnFailed(string Reason);
		public static void Generate (OnSucceeded OnSucceeded, OnFailed OnFailed)
		{
			OnFailed("GameCenter authentication is only available for iOS");
		}
	}
}
