/*
 * When the battle scene starts, activates and sets up the unit and map views and restores the
 * token views. In multiplayer, it hides the loader. If the game has not started yet, it queues the
 * setup and card-reroll animations. If the game has already started, it places the units and
 * re-runs the current round. In single player, it places the units first, queues a cutscene if the
 * campaign has one, and calls StartNewRound. Both paths end by checking which units are behind
 * scene objects.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Controllers.UI.Loader;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Core
{
	internal class InitRoom : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			AnimationViewController.I.gameObject.SetActive(true);
			AnimationViewController.I.InitUnits();

			if (GameState.Instance.IsSinglePlayer)
			{	
				// In single player, units are placed before the map is initialised. In
				// multiplayer, units are placed here only when the game has already started.
				AnimationViewController.I.SetupUnits(true);
			}
			
			MapViewController.I.gameObject.SetActive(true);
			MapViewController.I.InitMap();
			GameState.Instance.CurrentRoom.MapTokenManager.ReInitTokenViews();

			if (GameState.Instance.CurrentRoom is SinglePlayerRoom)
			{
				((SinglePlayerRoom)GameState.Instance.CurrentRoom).SetUnitDirections();
			}
			
			if (!GameState.Instance.IsSinglePlayer)
			{
				LoaderController.I.SuperHide();
				if (!GameState.Instance.CurrentRoom.IsGameStarted)
				{
					GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SetupUnitAnimation);
					GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ReRollCard);
				}
				else
				{
					AnimationViewController.I.SetupUnits(true);
					GameState.Instance.CurrentRoom.ReInitThisRound();
				}
			}
			else
			{
				if (CampaignController.I.CutScene != null)
				{
					GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShowCutScene, CampaignController.I.CutScene);
				}

				StartNewRound();
			}
			
			GameState.Instance.ViewUpdater.CheckUnitBehindObjects();
		}

		/// <summary>
		/// Static, so it can be called without an InitRoom instance. For single-player rooms it
		/// applies custom animators, then runs the single-player condition check and hides the
		/// loader.
		/// </summary>
		public static void StartNewRound()
		{
			Debug.Log("InitRoom");
            var singleRoom = GameState.Instance.CurrentRoom as SinglePlayerRoom;
			if (singleRoom != null)
			{
				singleRoom.SetCustomAnimators();
			}

            GameState.Instance.ViewUpdater.CheckSinglePlayerCondition();
			
			LoaderController.I.SuperHide();
		}
	}
}
