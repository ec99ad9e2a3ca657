/*
 * Picks one action from a list of candidates by trying each one on a copy of the current room and
 * scoring the outcome. GetAction saves the room, switches the random source to a constant one and
 * replaces the action sender, view updater and achievement handler. GetResultAction then plays
 * each candidate on a fresh clone of that snapshot. Afterwards GetAction restores everything it
 * replaced. Each score adds fixed bonuses for attacks, shots, skips and new rounds to the selected
 * unit's situation projection, and the candidate with the largest gain over the starting
 * projection is kept.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Bot.Euristic
{
	public class EuristicMoodule
	{
		public EuristicMoodule()
		{
		}

		public Pair<ActionType, object> GetAction(List<Pair<ActionType, object>> posibleacrionList)
		{
			// Kept untouched so it can be put back after the trials, since each trial overwrites
			// CurrentRoom.
			var currentRoom = GameState.Instance.CurrentRoom.Clone();
			GameState.Instance.Random.SetType(Logic.LogicBushido.Interfaces.RandomType.ConstantRandom);
			var serRoom = GameState.Instance.CurrentRoom.Clone();
			var tmpViewUpdater = GameState.Instance.ViewUpdater;
			var tmpActionSender = GameState.Instance.ActionSender;
			var tmpAchievement = GameState.Instance.Achievement;

			// Sender, view updater and achievements are swapped for inert ones only for the trials
			// and restored afterwards, so no trial counts for the player.
			GameState.Instance.ActionSender = new Logic.LogicBushido.Validator.ValidatorActionSender();
			GameState.Instance.ViewUpdater = new Logic.LogicBushido.Validator.ValidatorViewUpdater();
			GameState.Instance.Achievement = new EmptyAchievement();
			// GetResultAction catches exceptions raised during the trials, so the restore steps
			// below still run after a failed trial.
			var result = GetResultAction(posibleacrionList, serRoom);

			GameState.Instance.CurrentRoom = currentRoom;
			GameState.Instance.Random.SetType(Logic.LogicBushido.Interfaces.RandomType.BushidoRandom);
			GameState.Instance.ActionSender = tmpActionSender;
			GameState.Instance.ViewUpdater = tmpViewUpdater;
			GameState.Instance.Achievement = tmpAchievement;
			return result;
		}

		static private Pair<ActionType, object> GetResultAction(List<Pair<ActionType, object>> posibleacrionList, Logic.LogicBushido.Data.Rooms.RoomBushido serRoom)
		{
			try
			{
				if (posibleacrionList.Count == 1)
				{
					return posibleacrionList.First();
				}
				var selectedNow = GameState.Instance.CurrentRoom.SelectedUnit;
				var whatNow = GameState.Instance.CurrentRoom.GetCurrentSituationProjection(selectedNow);
				// Starting at Int32.MinValue means the first candidate's score always replaces it,
				// and because the comparison is strict a later tie keeps the earlier candidate.
				// For example, with whatNow at 40, an attack move that leaves a projection of 50
				// scores 90+50-40=100, while a skip that leaves 40 scores 2.
				var goodResult = Int32.MinValue;
				var best = new Dictionary<Logic.LogicBushido.Map.Hex, int>();
				var goodAction = posibleacrionList.First();
				var constRandom = new Logic.LogicBushido.Data.ConstRandom(110);
				(GameState.Instance.Random as RandomManager).SetConstRandom(constRandom);
				foreach (var posibleacrion in posibleacrionList)
				{
					// Each candidate starts from a fresh clone, so no trial sees the effects of an
					// earlier one.
					GameState.Instance.CurrentRoom = serRoom.Clone();
					int delta = 0;
					if (posibleacrion.Item1 == ActionType.UnitMove)
					{
						var mp = (MoveActionParams)posibleacrion.Item2;
						if (IsUnitAttack(mp))
						{
							delta += 90;
						}
						else
						if (best.ContainsKey(mp.Path.Track.Last().Hex))
						{
							delta += best[mp.Path.Track.Last().Hex];
						}

					}
					GameController.ExecuteAction(posibleacrion.Item1, posibleacrion.Item2);
					// If the selected unit died in the trial, only the move-attack bonus counts,
					// and the projection and the other bonuses are skipped.
					if (GameState.Instance.DynamycMap.GetUnitByUniqId(selectedNow).IsLive)
					{
						delta += GameState.Instance.CurrentRoom.GetCurrentSituationProjection(selectedNow);
						if (posibleacrion.Item1 == ActionType.SkipTurn)
						{
							delta += 2;
						}
						if (posibleacrion.Item1 == ActionType.StartNewRound)
						{
							delta += 1;
							if (!GameState.Instance.CurrentRoom.GetSelectedUnit.IsRange
								&& GameState.Instance.CurrentRoom.GetSelectedUnit.UnitCode.Contains("6"))
							{
								delta += 15;
							}
						}
						if (posibleacrion.Item1 == ActionType.UnitShoot)
						{
							delta += 90;
						}
					}
					if (delta - whatNow > goodResult)
					{
						goodResult = delta - whatNow;
						goodAction = posibleacrion;
					}

				}
				return goodAction;
			}
			catch (Exception e)
			{
				GameState.Instance.Logger.LogException(e.ToString());
			}
			// Fallback after a logged exception: a new round whose parameter is the current Unix
			// time in whole seconds.
			return new Pair<ActionType, object>(ActionType.StartNewRound, new IntParams() { Param = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds });
		}

		/// <summary>
		/// True when the last hex of the move path holds a unit that is an enemy of the selected
		/// unit.
		/// </summary>
		private static bool IsUnitAttack(MoveActionParams map)
		{
			return GameState.Instance.DynamycMap.IsUnitOnHex(map.Path.Track.Last().Hex)
				&& GameState.Instance.DynamycMap.GetUnitOnHex(map.Path.Track.Last().Hex).IsEnemy(
					GameState.Instance.CurrentRoom.GetSelectedUnit);
		}
	}
}
