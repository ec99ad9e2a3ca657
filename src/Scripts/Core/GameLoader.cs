/*
 * Keeps a set of scene objects alive across scene loads, starts loading the Menu scene, and then
 * checks until the game's startup data is ready. DataLoaded starts a check that runs once a
 * second. Each check needs the lobby connection and all nine Game.I values, including the player's
 * friend list. When all of them are present, it verifies purchases and sets
 * GameState.Instance.AllDataReady. The check keeps retrying with no upper limit, and after enough
 * tries it also logs which conditions currently hold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Purchase;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Core
{
	public class GameLoader : MonoBehaviour
	{
		public List<GameObject> DontDestroyedGameObjects;
		/// <summary>
		/// Set in Awake. If more than one GameLoader awakes, the last one to do so is the instance.
		/// </summary>
		public static GameLoader I { get; private set; }

		private const string STORAGE_PERMISSION_R = "android.permission.READ_EXTERNAL_STORAGE";
		private const string STORAGE_PERMISSION_W = "android.permission.WRITE_EXTERNAL_STORAGE";

		public Purchaser Purchaser;
		
		void Awake()
		{
			I = this;

			// Each listed object survives later scene changes, including the Menu load that Start
			// begins.
			foreach (var obj in DontDestroyedGameObjects)
			{
				DontDestroyOnLoad(obj);
			}
		}

		// Use this for initialization
		private void Start()
		{

			SceneManager.LoadSceneAsync("Menu");
		
			
		}
		
		/// <summary>
		/// Counts the checks made since the last DataLoaded call. DataLoaded resets it to zero.
		/// </summary>
		private int _tryCount;
		
		public void DataLoaded()
		{
			if (GameState.Instance.CurrentRoom == null)
			{
				// The start loader is shown only when no room is active, so re-entering with a
				// room in progress skips it.
				LoaderController.I.StartLoad(LoaderController.TypeLoad.START);
			}
			_tryCount = 0;
			StartCoroutine(StaticDataLoaded());
		}
		
		private IEnumerator StaticDataLoaded()
		{
			// The count is tested before it is incremented. The first check sees 0, so this branch
			// first runs on the 17th check, when the count is 16. From then on, every check logs
			// the report and carries on retrying.
			if (_tryCount > 15)
			{
				string errorString = String.Format(
					"{0} = {1}, " + 
					"{2} = {3}, " +
					"{4} = {5}, " +
					"{6} = {7}, " +
					"{8} = {9}, " +
					"{10} = {11}, " +
					"{12} = {13}, " +
					"{14} = {15}, " +
					"{16} = {17}", 
					
					"SocketCloud.ConnectedToLobby", SocketCloud.ConnectedToLobby,
					"Game.I.Config != null", Game.I.Config != null,
					"Game.I.Campaigns != null", Game.I.Campaigns != null,
					"Game.I.Maps != null", Game.I.Maps != null,
					"Game.I.Settings != null", Game.I.Settings != null,
					"Game.I.Me != null", Game.I.Me != null,
					"Game.I.Me.Friends != null", Game.I.Me != null && Game.I.Me.Friends != null,
					"Game.I.QuestData != null", Game.I.QuestData != null,
					"Game.I.Arena != null", Game.I.Arena != null
				);
				
				
				GameState.Instance.Logger.LogException(errorString);

					
			}
			
			_tryCount++;
			if (SocketCloud.ConnectedToLobby &&
				Game.I.Config != null &&
				Game.I.Campaigns != null &&
				Game.I.Maps != null &&
				Game.I.Settings != null &&
				Game.I.Me != null &&
				Game.I.Me.Friends != null &&
				Game.I.Arena != null && 
				Game.I.QuestData != null)
			{
				Purchaser.CheckAllPurchases();
				GameState.Instance.AllDataReady = true;
			}
			else
			{
				// Each retry starts a new coroutine after a one-second wait instead of looping
				// inside this one.
				yield return new WaitForSeconds (1);
				StartCoroutine(StaticDataLoaded());
			}
		}
	
	}
}
