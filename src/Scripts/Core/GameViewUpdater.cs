/*
 * Implements ViewUpdater by passing the game logic's view requests on to the battle scene's
 * singleton controllers for the map, animations, timers, cards, pause UI and character info.
 * Animation requests are also recorded in Service.Instance.ReplaySaver, with each parameter turned
 * into a string, before they are queued for display. Some methods check their controller for null
 * and do nothing when it is missing. Others use the controller directly, so they need the battle
 * scene's controllers to be present. The class also leaves the room and changes scenes when a
 * battle ends or the player surrenders.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Common.UnitAnimation;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = System.Random;


namespace Assets.Scripts.Core
{
	public class GameViewUpdater : ViewUpdater
	{
		/// <summary>
		/// Public and assignable, so the factory that turns an AnimationType and its parameters
		/// into a playable animation can be replaced.
		/// </summary>
		public IAnimationFactory AnimationFactory = new AnimationFactory();

		public void UpdateSelectedUnitAvaliableMove()
		{
			MapViewController.I.UpdateSelectedUnitAvaliableMove();
		}

		public void HideAvaliableMove()
		{
			MapViewController.I.HideAllServiceInfo();
			MapViewController.I.HideAvalibleMove();
		}

		public void UpdateBases()
		{
			AnimationViewController.I.UpdateBases();
		}

		/// <summary>
		/// Builds a replay record for the main animation queue, then queues the live animation.
		/// </summary>
		public void AddAnimation(AnimationType type, object param1 = null, object param2 = null, object param3 = null, object param4 = null)
		{
			Debug.Log("AddAnimation - " + type);
			
			var rep = new ReplayAnimation();
			rep.AnimationType = type;

			if (param1 != null)
			{
				// String parameters are stored unchanged. Any other non-null object is stored as
				// JSON, and null parameters leave the record's field unset.
				if (param1 is string)
				{
					rep.param1 = (string) param1;
				}
				else
				{
					rep.param1 = Utils.ToJson(param1);
				}
			}
			if (param2 != null)
			{
				if (param2 is string)
				{
					rep.param2 = (string) param2;
				}
				else
				{
					rep.param2 = Utils.ToJson(param2);
				}
			}
			if (param3 != null)
			{
				if (param3 is string)
				{
					rep.param3 = (string) param3;
				}
				else
				{
					rep.param3 = Utils.ToJson(param3);
				}
			}
			if (param4 != null)
			{
				if (param4 is string)
				{
					rep.param4 = (string) param4;
				}
				else
				{
					rep.param4 = Utils.ToJson(param4);
				}
			}

			// First = true marks the record as belonging to the main queue. AddAnimationSecond
			// sets it to false.
			rep.First = true;

			// The replay record is saved before the controller check, so the animation is recorded
			// even when no AnimationViewController exists.
			Service.Instance.ReplaySaver.SaveAnimation(rep);

			if (AnimationViewController.I == null) return;
			
			// The factory receives the original parameter objects, not the strings built for the
			// replay.
			AnimationViewController.I.AddAnimation(AnimationFactory.GetAnimation(type, param1, param2, param3, param4));
		}
		
		/// <summary>
		/// Works like AddAnimation but targets the second queue. Unlike AddAnimation, it does not
		/// check AnimationViewController for null.
		/// </summary>
		public void AddAnimationSecond(AnimationType type, object param1 = null, object param2 = null, object param3 = null, object param4 = null)
		{
			Debug.Log("AddAnimation second queue - " + type);
			
			var rep = new ReplayAnimation();
			rep.AnimationType = type;

			if (param1 != null)
			{
				if (param1 is string)
				{
					rep.param1 = (string) param1;
				}
				else
				{
					rep.param1 = Utils.ToJson(param1);
				}
			}
			if (param2 != null)
			{
				if (param2 is string)
				{
					rep.param2 = (string) param2;
				}
				else
				{
					rep.param2 = Utils.ToJson(param2);
				}
			}
			if (param3 != null)
			{
				if (param3 is string)
				{
					rep.param3 = (string) param3;
				}
				else
				{
					rep.param3 = Utils.ToJson(param3);
				}
			}
			if (param4 != null)
			{
				if (param4 is string)
				{
					rep.param4 = (string) param4;
				}
				else
				{
					rep.param4 = Utils.ToJson(param4);
				}
			}

			rep.First = false;

			Service.Instance.ReplaySaver.SaveAnimation(rep);

			AnimationViewController.I.AddAnimationSecond(AnimationFactory.GetAnimation(type, param1, param2, param3, param4));
		}

		/// <summary>
		/// Queues a ready-made animation directly, with no replay record.
		/// </summary>
		public void AddAnimation(IAnimation animation)
		{
			AnimationViewController.I.AddAnimation(animation);
		}

		public void AddBuff(string unitId, BuffViewData data)
		{
			if (AnimationViewController.I == null)
			{
				return;
			}
			AnimationViewController.I.AddBuff(unitId, data);
		}

		public void DeleteBuff(string unitId, BuffViewData data)
		{
			if (AnimationViewController.I == null)
			{
				return;
			}
			AnimationViewController.I.DeleteBuff(unitId, data);
		}

		public void CheckBuffList(string unitId, List<BuffViewData> datas)
		{
			if (AnimationViewController.I == null)
			{
				return;
			}
			AnimationViewController.I.CheckBuffList(unitId, datas);
		}

		public void UnitDie(string unitId)
		{
			AnimationViewController.I.UnitDie(unitId);
		}

		/// <summary>
		/// Starting a new round's timer goes to EndTurnTimer, while StartFrom and Pause go to
		/// RoundTimer.
		/// </summary>
		public virtual void InitNewRoundTimer()
		{
			EndTurnTimer.I.InitNewRoundTimer();
		}

		public virtual void StartFrom(int roundTime)
		{
			RoundTimer.I.StartFrom(roundTime);
		}

		public void UpdateTimeLine()
		{
			Controllers.TimeLineController.Instance.UpdateTimeLine();
		}
		
		/// <summary>
		/// Clears the pending socket actions before leaving the room, then loads the menu
		/// asynchronously.
		/// </summary>
		public void FinishBattle()
		{
			SocketActionSender.I.ClearQueue();
			SocketCloud.LeaveRoom();
			RoundTimer.I.Pause();
			SceneManager.LoadSceneAsync("Menu");
		}

		/// <summary>
		/// Unlike FinishBattle, this leaves the socket action queue as it is, shows the main-menu
		/// loader, and loads the menu synchronously.
		/// </summary>
		public void Surrender()
		{
			SocketCloud.LeaveRoom();
			RoundTimer.I.Pause();
			LoaderController.I.StartLoad(LoaderController.TypeLoad.MAIN_MENU_LOAD);

			SceneManager.LoadScene("Menu");
		}

		public void LoadSceneAsync(string name)
		{
			SceneManager.LoadSceneAsync(name);
		}

		public void CheckCanPlayCard()
		{
			if (CardController.I != null)
			{ 
				CardController.I.CheckCanPlayCard();
			}
		}

		public void RoundTimerPause()
		{
			RoundTimer.I.Pause();
		}

		public void PauseUI()
		{
			if (PauseUIHelper.I != null)
			{
				PauseUIHelper.I.Pause();
			}
		}

		public void UnPauseUI()
		{
			if (PauseUIHelper.I != null)
			{
				PauseUIHelper.I.UnPause();
			}
		}
		
		public void PauseUINoLines()
		{
			if (PauseUIHelper.I != null)
			{
				PauseUIHelper.I.HideInterface(1);
			}
		}

		public void UnPauseUINoLines()
		{
			if (PauseUIHelper.I != null)
			{
				PauseUIHelper.I.ShowInterface(1);
			}
		}

		public float GetCurrentRoundTime()
		{
			return RoundTimer.I.getCurrentTime();
		}

		public bool IsCharInfoShow()
		{
			// Returns true when there is no CharInfoController or when its panel is not showing.
			return CharInfoController.I == null || !CharInfoController.I.IsCharInfoShow();
		}

		public void CheckSinglePlayerCondition()
		{
			// The room's single-player check runs only when both a current room and an
			// AnimationViewController exist.
			if (GameState.Instance.CurrentRoom != null)
			{
				if (AnimationViewController.I != null)
				{
					GameState.Instance.CurrentRoom.CheckSingleCondition();
				}
			}
		}

		public void DebugLog(string value)
		{
		}

		/// <summary>
		/// Waits two seconds, then rebuilds every unit view from the current room state, recomputes
		/// the available moves, re-runs this round's setup and refreshes the card hand.
		/// </summary>
		public void ReInitMap()
		{
			Waiter.Instance.Wait(2f, () =>
			                         {
				                         Debug.LogError("ReInitMap");

				                         AnimationViewController.I.gameObject.SetActive(true);
				                         AnimationViewController.I.ClearUnits(false);
				                         AnimationViewController.I.InitUnits();
				                         // Passes true to SetupUnits, whereas ReInitMapUnitTest
				                         // passes false.
				                         AnimationViewController.I.SetupUnits(true);

				                         GameState.Instance.CurrentRoom.GetAvailableMoveHexes();
				                         GameState.Instance.CurrentRoom.ReInitThisRound();
				                         if (CardController.I != null)
				                         {
					                         CardController.I.UpdateHand(GameState.Instance.CurrentRoom.GetMyHand());
				                         }
		
			                         });
		}

		/// <summary>
		/// Runs the same rebuild as ReInitMap immediately, with no delay, and passes false to
		/// SetupUnits.
		/// </summary>
		public void ReInitMapUnitTest()
		{
			Debug.LogError("ReInitMap");

			AnimationViewController.I.gameObject.SetActive(true);
			AnimationViewController.I.ClearUnits(false);
			AnimationViewController.I.InitUnits();
			AnimationViewController.I.SetupUnits(false);
			
			GameState.Instance.CurrentRoom.GetAvailableMoveHexes();
			GameState.Instance.CurrentRoom.ReInitThisRound();
			if (CardController.I != null)
			{
				CardController.I.UpdateHand(GameState.Instance.CurrentRoom.GetMyHand());
			}
		}

		/// <summary>
		/// A change in a unit's agility refreshes the skip-turn state on the end-turn timer.
		/// </summary>
		public void UnitAgilityChange(Unit unit)
		{
			EndTurnTimer.I.RefreshSkipTurn(unit);
		}

		public void InitMapToken(MapTokenType type, Hex hex)
		{
			MapViewController.I.InitMapToken(type, hex);
		}

		public void RemoveMapToken(Hex hex)
		{
			MapViewController.I.RemoveMapToken(hex);
		}

		public void SetTokenCounter(int item2, Hex hex)
		{
			MapViewController.I.SetTokenCounter(item2, hex);
		}

		public void SetTokenActive(Hex tokenHex)
		{
			MapViewController.I.SetTokenActive(tokenHex);
		}

		public void CheckUnitBehindObjects()
		{
			MapViewController.I.CheckUnitBehindObjects();
		}

		public void RefreshRoomAbilityViewes()
		{
			MapViewController.I.CheckRoomAbilityShowed();
		}
	}
}
