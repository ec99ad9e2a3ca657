/*
 * Records a battle replay. When a room is first seen, it stores a snapshot of the map. Each logged
 * action then adds a step holding cloned units, a cloned token manager and the unit queue, and the
 * animations that follow that step are appended to it. The expected order is Log, which calls
 * SaveMap and then SaveUnits, followed by SaveAnimation calls. SaveAll stores the finished replay
 * under a new GUID and adds its metadata to a list capped at ten entries. SaveAll runs once per
 * map, guarded by _saveLast, which SaveMap clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.MapTokens;
using UnityEngine;

namespace Assets.Scripts.Core
{
	public class InGameReplaySaver : ReplaySaver
	{
		/// <summary>
		/// Animations are ignored until the first SaveUnits call has created a step holder.
		/// </summary>
		private bool _startSave;
		private bool _saveLast;

		private List<ReplayStepHolder> _holdersList;
		/// <summary>
		/// The current step. SaveAnimation appends to this holder until the next SaveUnits call
		/// replaces it.
		/// </summary>
		private ReplayStepHolder _holder;
		private ReplayMapData _replayMapData;

		private List<ReplayData> _savedReplayes;

		#region SaveReplay

		/// <summary>
		/// The id of the room the stored map snapshot belongs to. Log compares the current room
		/// against it to decide when to take a new snapshot.
		/// </summary>
		private string _roomId = String.Empty;

		public void SaveMap()
		{
			_saveLast = false;
			_roomId = GameState.Instance.CurrentRoom.GetRoomUniqId();
			_replayMapData = new ReplayMapData();
			_replayMapData.MapDataId = GameState.Instance.DynamycMap.MapDataId;
			_replayMapData.Cells =
				GameState.Instance.DynamycMap.Cells;
			_replayMapData.PlayersDatas = GameState.Instance.CurrentRoom.GetPlayerDatas;

			Service.Instance.DataBase.SaveField<ReplayMapData>("replayMapData", _replayMapData);

			
			
			// Starting a new map also starts an empty list of steps.
			_holdersList = new List<ReplayStepHolder>();
		}

		public void Log(ActionType type)
		{
			if (GameState.Instance.CurrentRoom != null)
			{
				// Actions are not logged when there is no room or while TurnNo is 0.
				if (GameState.Instance.CurrentRoom.TurnNo != 0)
				{
					if (!_roomId.Equals(GameState.Instance.CurrentRoom.GetRoomUniqId()))
					{
						SaveMap();
					}
					
					
					
					// StartNewRound actions can trigger a map snapshot but do not create a unit
					// step.
					if (type != ActionType.StartNewRound)
					{
						SaveUnits();
					}
				}
			}
		}

		public void SaveUnits()
		{
			_startSave = true;

			var dUnits = new List<ReplayUnitData>();
			{
				foreach (var unitDynamic in GameState.Instance.CurrentRoom.GetAllDynamicUnits())
				{
					var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(unitDynamic.UniqId);
					// Units whose Toughness stat is below 1, for example 0, are left out of the
					// step.
					if (unit.GetGameStat("Toughness") < 1)
					{
						continue;
					}

					var dUnit = new ReplayUnitData();
					// Units and their dynamic data are cloned, so later changes to them do not
					// alter this step. The unit queue, by contrast, is assigned directly.
					dUnit.UnitDynamic = (UnitDynamicData) unitDynamic.Clone();
					dUnit.Unit = (Unit) unit.Clone();
					dUnit.CurrentHex = GameState.Instance.DynamycMap.GetUnitHex(unitDynamic.UniqId);
					dUnits.Add(dUnit);
				}
			}

			_holder = new ReplayStepHolder();
			_holder.MapTokenManager = GameState.Instance.CurrentRoom.MapTokenManager.Clone();
			_holder.Units = dUnits;
			_holder.UnitQueue = GameState.Instance.CurrentRoom.UnitsQueue;
			_holdersList.Add(_holder);
			
			Service.Instance.DataBase.SaveField<List<ReplayStepHolder>>("StepHolder", _holdersList);
		}

		public void SaveAnimation(ReplayAnimation ra)
		{
			if (!_startSave)
			{
				return;
			}

			_holder.Animations.Add(ra);
		}

		/// <summary>
		/// Guarded by _saveLast, so repeated calls after the first do nothing until SaveMap runs
		/// again.
		/// </summary>
		public void SaveAll()
		{
			if (_saveLast)
			{
				return;
			}

			_saveLast = true;

			var replayId = Guid.NewGuid().ToString();
			var fullReplayData = new ReplayData();
			fullReplayData.ReplayMapData = _replayMapData;
			fullReplayData.HoldersList = _holdersList;
			fullReplayData.ReplayId = replayId;

			var replayMetaData = new ReplayMetaData();
			var data = GameState.Instance.CurrentRoom.GetPlayerDatas;
			// First throws if no player is on the given side, so both a left and a right player
			// must be present.
			replayMetaData.LeftName = data.First(x => x.Value.Side == Side.Left).Value.Name;
			replayMetaData.RightName = data.First(x => x.Value.Side == Side.Right).Value.Name;
			replayMetaData.Raiting = 0;
			
			replayMetaData.BattleType =
				GameState.Instance.CurrentRoom.GameMode;

			replayMetaData.ReplayId = replayId;
			
			// Single-player replays record the campaign and mission ids. Any other battle type
			// records the player's level.
			if (replayMetaData.BattleType == BattleType.Single)
			{
				replayMetaData.CampaignId = ((SinglePlayerRoom) GameState.Instance.CurrentRoom).CampaignHelper.CampaignId;
				replayMetaData.Level = ((SinglePlayerRoom) GameState.Instance.CurrentRoom).CampaignHelper.MissionId;
			}
			else
			{
				replayMetaData.Level = Game.I.Me.Level;
			}
			
			replayMetaData.Voted = false;
			replayMetaData.UploadDate = DateTime.Now;
			replayMetaData.ReplayDate = DateTime.Now;
			
			SaveMetasToList(replayMetaData);

			SaveToList(fullReplayData);
			
			// Resets the map data, the step list and the stored room id for the next battle.
			_replayMapData = new ReplayMapData();
			_holdersList = new List<ReplayStepHolder>();
			_roomId = String.Empty;
		}

		private void SaveMetasToList(ReplayMetaData data)
		{
			var metasList = Service.Instance.DataBase.GetField<List<ReplayMetaData>>("ReplayMetaList");
			if (metasList == null)
			{
				metasList = new List<ReplayMetaData>();
			}

			// Once the list holds 10 or more entries, the oldest one is dropped along with its
			// replay record, which is stored under its ReplayId. For example, a list of 10 drops
			// to 9 here and returns to 10 after the append.
			if (metasList.Count > 9)
			{
				Service.Instance.DataBase.RemoveField(metasList[0].ReplayId);
				metasList.RemoveAt(0);
			}

			metasList.Add(data);

			Service.Instance.DataBase.SaveField<List<ReplayMetaData>>("ReplayMetaList", metasList);
		}

		private void SaveToList(ReplayData data)
		{
			// Each full replay is stored under its own ReplayId key, which matches the ReplayId
			// kept in its metadata entry.
			Service.Instance.DataBase.SaveField<ReplayData>(data.ReplayId, data, true);
		}

		#endregion
	}
}
