/*
 * Picks one action for the selected unit by trying options in a fixed priority order. It tries a
 * card use first, then a shot at the first shootable enemy, then a melee move toward the first
 * melee target, then a plain move toward the nearest enemy. Each step builds its candidates
 * through AIHelper and returns as soon as an action is set. Later steps run only when the earlier
 * ones produce nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.AbilityTargeters;
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionUseCard;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.CanPlayConditions;
using static Assets.Logic.LogicBushido.Data.Game;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.PathTools;
using UnityEngine;

namespace Assets.Logic.LogicBushido.SinglePlayer.AI
{
    public class SimpleAI : Assets.Logic.LogicBushido.SinglePlayer.AI.AI
    {
        public SimpleAI()
        {
		}

        /// <summary>
        /// Returns null only when there is no card, shot, melee or move candidate.
        /// </summary>
        public override Pair<ActionType, object> GetAction()
        {
            Pair<ActionType, object> action = null;
		    var unit = GameState.Instance.CurrentRoom.GetSelectedUnit;
           

			// Only the entry picked by GetSingleCardAction is tried. If it yields null, no other
			// card is tried and control falls through to shooting.
			var possibleCardActions = AIHelper.GetPossibleAbilityList();
			if (possibleCardActions.Count > 0)
			{
				//находим действия c картами 
				var cardAction = GetSingleCardAction(possibleCardActions);
				action = AIHelper.GetActionFromSingleCard(cardAction);
			}

		    if (action != null)
		    {
			    return action;
		    }

		    //Проверка выстрела
		    if (unit.IsRange && GameState.Instance.DynamycMap.GetNeighboursEnemy(unit,GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId)).Count == 0)
		    {   
			    // Ranged units shoot only when no enemy is adjacent, and the first id in the shot
			    // list becomes the target.
			    var possibleShotActions = AIHelper.GetPossibleShotList();
			    if (possibleShotActions.Count > 0)
			    {
				    var kickActionParams = new KickActionParams
				    {
					    attackerUnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
					    defenderUnitUniqId = possibleShotActions.First()
				    };

				    action = new Pair<ActionType, object>(ActionType.UnitShoot,kickActionParams);
			    }
		    }

		    if (action != null)
		    {
			    return action;
		    }

		    //Проверка атаки в ближнем бою
		    var possibleMeleeAttackAction = AIHelper.GetPossibleMeleeAttackList();
		    // Only the first melee target is tried, with its path capped by Agility.
		    if (possibleMeleeAttackAction.Count > 0)
		    {
			    // An empty track leaves the action unset so the plain move check runs.
			    var pathTrack = GameState.Instance.CurrentRoom.FindPath(
				    GameState.Instance.DynamycMap.GetUnitHex(GameState.Instance.CurrentRoom.SelectedUnit),
				    GameState.Instance.DynamycMap.GetUnitHex(possibleMeleeAttackAction.First()),
				    GameState.Instance.DynamycMap.GetUnitByUniqId(
					    GameState.Instance.CurrentRoom.SelectedUnit)
					    .GetGameStat("Agility"));

			    if (pathTrack != null && pathTrack.Track.Any())
			    {
				    var moveParam = new MoveActionParams
				    {
					    OwnerId = GameState.Instance.MyId,
					    Path = pathTrack,
					    UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit
				    };

				    action = new Pair<ActionType, object>(ActionType.UnitMove, moveParam);
			    }
		    }

		    if (action != null)
		    {
			    return action;
		    }

		    //проверка перемещениея

		    var possibleMoveActions = AIHelper.GetPossibleMoveList();
		    if (possibleMoveActions.Count > 0)
		    {
				// Candidate hexes are sorted by distance to the first enemy hex the map returns,
				// and the closest becomes the destination. First throws if there are no enemies.
				var targets = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(unit);
				List<Hex> MoveActions = possibleMoveActions.OrderBy(x => MapData.GetDistanceBetweenHex(x, targets.First())).ToList();
			    // The path length is capped by the unit's Agility.
			    var pathTrack = GameState.Instance.CurrentRoom.FindPath(GameState.Instance.DynamycMap.GetUnitHex(GameState.Instance.CurrentRoom.SelectedUnit), MoveActions.First(), GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit).GetGameStat("Agility"));
			    var moveParam = new MoveActionParams
			    {
				    OwnerId = GameState.Instance.MyId,
				    Path = pathTrack,
				    UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit
			    };

				action = new Pair<ActionType, object>(ActionType.UnitMove, moveParam);
			}

		    if (action != null)
		    {
			    return action;
		    }


            return null;
        }

        /// <summary>
        /// Takes whichever entry the dictionary enumerates first; the caller calls this only when
        /// the dictionary is not empty.
        /// </summary>
        private KeyValuePair<string, List<Hex>> GetSingleCardAction(Dictionary<string, List<Hex>> cardUseActions)
        {
            return cardUseActions.First();
        }
    }
}
