/*
 * Builds the actions the selected unit can take this turn, as ActionType/parameter pairs, for the
 * single-player AI. GetPossibleAbilityList, GetPossibleShotList and GetPossibleMeleeAttackList
 * each filter candidate targets from the current room and the dynamic map. GetActionFromSingleCard
 * turns one card entry into a UseCard or UnitMove action. GetAllPosibleActions combines all of
 * these while CurrentRoom is swapped for a cloned room. Every method reads the shared
 * GameState.Instance, so the selected unit and the map must be set before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using static Assets.Logic.LogicBushido.Action.ActionUseCard;
using Assets.Logic.LogicBushido.AbilityTargeters;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data.Cards;
using static Assets.Logic.LogicBushido.Data.Game;
using Assets.Logic.LogicBushido.CanPlayConditions;

namespace Assets.Logic.LogicBushido.SinglePlayer.AI
{
	public class AIHelper
	{

		public static List<Hex> GetPossibleMoveList()
		{
			return GameState.Instance.CurrentRoom.GetAvailableMoveHexesNoCalculate();
		}

		
		/// <summary>
		/// Keeps the ids the unit may target that are also in the room's melee enemy list, in the
		/// unit's own target order.
		/// </summary>
		public static List<string> GetPossibleMeleeAttackList()
		{
			var unit = GameState.Instance.CurrentRoom.GetSelectedUnit;
			var unitPossibleTargets = unit.GetPossibleTarget();
			var enemyInMeleeRange = GameState.Instance.CurrentRoom.GetCurrentUnitEnemyListMelee();
			var list = new List<string>();
			foreach (var target in unitPossibleTargets)
			{
				if (enemyInMeleeRange.Any(x => x.Equals(target)))
				{
					list.Add(target);
				}
			}

			return list;
		}

		/// <summary>
		/// Returns the ids of targets that pass three checks: in range, on the enemy list, and with
		/// a clear line of fire.
		/// </summary>
		public static List<string> GetPossibleShotList()
		{
			var unit = GameState.Instance.CurrentRoom.GetSelectedUnit;
			List<string> list = new List<string>();
			if (unit.GetGameStat("Agility") == 0)
			{
				return list; // если нет очков действия, то не может стрелять
			}

			var unitPossibleTargets = unit.GetPossibleTarget(); //цели в дальности стрельбы
			var enemyShotRange = GameState.Instance.CurrentRoom.GetCurrentUnitEnemyList();
			foreach (var target in unitPossibleTargets)
			{
				if (enemyShotRange.Any(x => x.Equals(target)) && CanShoot(unit.UniqId, target) ) // враги, которые находятся в зоне досигаемости юнита
				{
					list.Add(target);
				}
			}

			return list;
		}

		/// <summary>
		/// Walks the hex line from the target to the shooter. Any hex whose cell is marked no-shoot
		/// blocks the shot; hexes with no cell are ignored.
		/// </summary>
		private static bool CanShoot(string unit, string target)
		{
			var Ways = MapData.Line(GameState.Instance.DynamycMap.GetUnitHex(target), GameState.Instance.DynamycMap.GetUnitHex(unit));
			return !Ways.Any(x => GameState.Instance.DynamycMap.GetCell(x) != null
				&&  (GameState.Instance.DynamycMap.IsNoShoot(GameState.Instance.DynamycMap.GetCell(x))));
		}

		/// <summary>
		/// Turns one entry from GetPossibleAbilityList (a card StaticId and its hexes) into an
		/// action. Returns null when the card's target type is not handled or no path exists. The
		/// card is taken from the MyId hand, while UserId is set to the current-turn user.
		/// </summary>
		public static Pair<ActionType, object> GetActionFromSingleCard(KeyValuePair<string, List<Hex>> action)
		{
			UseCardActionParams cardActionParams = new UseCardActionParams();
			cardActionParams.abilityData = new AbilityData();
			cardActionParams.abilityData.UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit;
			cardActionParams.abilityData.UserId = GameState.Instance.CurrentRoom.GetCurrentTurnUserId();
			cardActionParams.card = GameState.Instance.CurrentRoom.GetUserHand(GameState.Instance.MyId).FirstOrDefault(x => x.StaticId.Equals(action.Key));
			// First throws if no hex holds a unit; lists built by GetPossibleAbilityList contain
			// only occupied hexes.
			var targetHex = action.Value.First(x => GameState.Instance.DynamycMap.IsUnitOnHex(x));
			switch (Game.I.Config.Cards[cardActionParams.card.StaticId].CardTargetType)
			{
				case CardTargetType.Range:
					cardActionParams.abilityData.TargetUnitUniqId = GameState.Instance.DynamycMap.GetUnitOnHex(targetHex).UniqId;
					return new Pair<ActionType, object>(ActionType.UseCard, cardActionParams);

				case CardTargetType.MeleeEnemy:
					// A melee card becomes a move along a path capped by Agility, with the card
					// params attached to the move.
					PathTrack pathTrack = GameState.Instance.CurrentRoom.FindPath(GameState.Instance.DynamycMap.GetUnitHex(GameState.Instance.CurrentRoom.SelectedUnit), targetHex, GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit).GetGameStat("Agility"));
					if (pathTrack.Track.Count <= 0)
					{
						return null;
					}
					cardActionParams.abilityData.TargetUnitUniqId = GameState.Instance.DynamycMap.GetUnitOnHex(targetHex).UniqId;
					MoveActionParams moveParam = new MoveActionParams
					{
						OwnerId = GameState.Instance.MyId,
						Path = pathTrack,
						UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
						UseCardParams = cardActionParams
					};

					return new Pair<ActionType, object>(ActionType.UnitMove, moveParam);
				default:
					return null;
			}
		}



		/// <summary>
		/// Lists every candidate action. StartNewRound is always added and SkipTurn when allowed; a
		/// live unit also gets its card, shot and melee-move actions.
		/// </summary>
		public static List<Pair<ActionType, object>> GetAllPosibleActions()
		{
			// CurrentRoom is replaced by a second Clone result while the calculations below run,
			// and set back to room before each return, so both exits must keep that restore.
			var room = GameState.Instance.CurrentRoom.Clone();
			GameState.Instance.CurrentRoom = room.Clone();
			GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();
			GameState.Instance.CurrentRoom.GetAvailableMoveHexes();

			var selectedUnit = GameState.Instance.CurrentRoom.GetSelectedUnit;
			
			var list = new List<Pair<ActionType, object>>();
			IntParams actionTurnParams = new IntParams();
			// Whole seconds since the Unix epoch, truncated to int; for example, 90.7 seconds
			// gives 90.
			actionTurnParams.Param = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
			list.Add(new Pair<ActionType, object>(ActionType.StartNewRound, actionTurnParams));
			// SkipTurn needs a unit that is not already skipping, has not moved yet, and has
			// Agility above zero.
			if (!GameState.Instance.CurrentRoom.GetSelectedUnit.IsSkipTurn && !GameState.Instance.CurrentRoom.GetSelectedUnit.IsUnitMove() 
                && GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit).GetGameStat("Agility") > 0)
            {
                list.Add(new Pair<ActionType, object>(ActionType.SkipTurn, null));
			}

			// A dead unit gets only the round and skip entries.
			if (!selectedUnit.IsLive)
			{
				GameState.Instance.CurrentRoom = room;
				return list;
			}

			var possibleCardActions = GetPossibleAbilityList();
			foreach (var action in possibleCardActions)
			{
				var cardActParams = GetActionFromSingleCard(action);
				if (cardActParams != null)
				{
					list.Add(cardActParams);
				}
			}

		    //Проверка выстрела
			if (selectedUnit.IsRange && GameState.Instance.DynamycMap.GetNeighboursEnemy(selectedUnit, GameState.Instance.DynamycMap.GetUnitCell(selectedUnit.UniqId)).Count == 0 )
            {   
                // Reached only for ranged units with no adjacent enemy; dead targets are dropped.
                var possibleShotActions = GetPossibleShotList();
                foreach (var target in possibleShotActions)
                {
                    if (!GameState.Instance.DynamycMap.GetUnitByUniqId(target).IsLive) continue;
	                var kickActionParams = new KickActionParams
	                {
		                attackerUnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
		                defenderUnitUniqId = target
	                };

	                list.Add(new Pair<ActionType, object>(ActionType.UnitShoot, kickActionParams));
                }
            }

			//Проверка атаки в ближнем бою
			var possibleMeleeAttackAction = GetPossibleMeleeAttackList();
			foreach (var target in possibleMeleeAttackAction)
			{
				if (!GameState.Instance.DynamycMap.GetUnitByUniqId(target).IsLive) continue;
				// Melee is offered as a move to the target's hex, capped by Agility; an empty
				// track means the target can't be reached, so it is skipped.
				var pathTrack = GameState.Instance.CurrentRoom.FindPath(
					GameState.Instance.DynamycMap.GetUnitHex(GameState.Instance.CurrentRoom.SelectedUnit),
					GameState.Instance.DynamycMap.GetUnitHex(target),
					GameState.Instance.DynamycMap.GetUnitByUniqId(
						GameState.Instance.CurrentRoom.SelectedUnit)
						.GetGameStat("Agility"));

				if (pathTrack.Track.Count == 0)
				{
					continue;
				}

				var moveParam = new MoveActionParams
				{
					OwnerId = GameState.Instance.MyId,
					Path = pathTrack,
					UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit
				};

				list.Add(new Pair<ActionType, object>(ActionType.UnitMove, moveParam));
			}

			GameState.Instance.CurrentRoom = room;
			return list;
		}

		/// <summary>
		/// Maps each distinct card StaticId in the player's hand to the occupied hexes its ability
		/// can reach from the selected unit, leaving out cards with no such hex. For example, a
		/// hand of [A, A, B] yields at most the keys A and B.
		/// </summary>
		public static Dictionary<string, List<Hex>> GetPossibleAbilityList()
		{
			var unit = GameState.Instance.CurrentRoom.GetSelectedUnit;
			var abilities = new Dictionary<string, List<Hex>>();
			foreach (var action in GameState.Instance.CurrentRoom.GetMyHand().Select(x => x.StaticId).ToList())
			{
				if (abilities.ContainsKey(action))
				{
					continue;
				}

				// Zero Agility drops every card, because the unit is the same on each pass of the
				// loop.
				if (unit.GetGameStat("Agility") == 0)
				{
					continue;
				}

				if (!CanPlayCondition.CanPlayNow(
					Game.I.Config.Cards[action]))
				{
					continue;
				}

				// Cards that need no target selection are not offered here.
				if (Game.I.Config.Cards[action].CardTargetType ==
				    CardTargetType.NoTargetSelect)
				{
					continue;
				}


				// The targeter for the card's AbilityType supplies hexes reachable from the unit's
				// hex; only hexes holding a unit are kept.
				var avaliableHexGetter = AbilityTargeterFactory.GetAvailableHexGetter(Game.I.Config.Cards[action].AbilityType);
				var avaliableHexs = avaliableHexGetter.GetAvailableHexs(GameState.Instance.DynamycMap.GetUnitHex(unit));
				var avaliableHex = new List<Hex>();
				foreach (var item in avaliableHexs)
				{
					if (GameState.Instance.DynamycMap.IsUnitOnHex(item))
					{
						avaliableHex.Add(item);
					}
				}
				
				if (avaliableHex.Count > 0)
				{
					abilities.Add(action, avaliableHex);
				}
			}

			return abilities;
		}
	}
}
