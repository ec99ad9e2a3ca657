/*
 * Builds a tree of battle history records as abilities, actions and map tokens resolve. Each
 * StartNewHistory opens a BattleHistory node under the current one and makes it current. The Save
 * methods attach dice, stat changes, dice effects and deaths to that node. CloseCurrentHistory
 * steps back to the parent; when a root closes, its tree is flattened into HistoryToShow entries
 * for GameEventHolder and the root is archived. Recording runs only when no random generator is
 * set or when its type allows it. Every method except CloseAllHistory catches and logs exceptions,
 * so a failure never reaches the caller.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;

using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Data
{
    public class GameHistoryManager : IHistoryManager
    {
        /// <summary>
        /// Innermost open node; null when nothing is open. New nodes become its children, and
        /// closing moves it to its parent.
        /// </summary>
        private BattleHistory _currentBattleHistory = null;
        /// <summary>
        /// Root trees, in the order they were closed.
        /// </summary>
        private List<BattleHistory> _historyList = new List<BattleHistory>();

        /// <summary>
        /// Runs when no generator is set, or when it is BushidoRandom or SetRandom. With a node
        /// open, the new node gets that node as its parent, is registered as its child, and becomes
        /// current, so the link goes both ways.
        /// </summary>
        public void StartNewHistory(Ability ability)
        {
            try
            {
                if (GameState.Instance.Random != null && GameState.Instance.Random.GetType() != RandomType.BushidoRandom &&
                     GameState.Instance.Random.GetType() != RandomType.SetRandom)
                    return;

                if (_currentBattleHistory != null)
                {
                    var newHistory = new BattleHistory(ability, _currentBattleHistory);
                    _currentBattleHistory.SetNewChild(newHistory);
                    _currentBattleHistory = newHistory;
                }
                else
                    _currentBattleHistory = new BattleHistory(ability, _currentBattleHistory);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void StartNewHistory(BushidoAction action)
        {
            try
            {
                // Only BushidoRandom mode records actions, unlike the ability overload.
                if (GameState.Instance.Random != null && GameState.Instance.Random.GetType() != RandomType.BushidoRandom)
                    return;

                if (_currentBattleHistory != null)
                {
                    var newHistory = new BattleHistory(action, _currentBattleHistory);
                    _currentBattleHistory.SetNewChild(newHistory);
                    _currentBattleHistory = newHistory;
                }
                else
                    _currentBattleHistory = new BattleHistory(action, _currentBattleHistory);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void StartNewHistory(MapTokenType type, Hex hex)
        {
            try
            {
                 // Same rule as for actions: map tokens are recorded only in BushidoRandom mode.
                 if (GameState.Instance.Random != null && GameState.Instance.Random.GetType() != RandomType.BushidoRandom)
                    return;

                if (_currentBattleHistory != null)
                {
                    // Linked the same way as ability nodes: the parent is passed in, then the
                    // child is registered.
                    var newHistory = new BattleHistory(type, hex, _currentBattleHistory);
                    _currentBattleHistory.SetNewChild(newHistory);
                    _currentBattleHistory = newHistory;
                }
                else
                    _currentBattleHistory = new BattleHistory(type, hex, _currentBattleHistory);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Accepts the same generator types as the ability overload. Closing a child only steps
        /// back to its parent. Closing a root flattens its whole tree, publishes the entries only
        /// if there are any, and archives the root even when nothing was published.
        /// </summary>
        public void CloseCurrentHistory()
        {
            try
            {
                if (GameState.Instance.Random != null && GameState.Instance.Random.GetType() != RandomType.BushidoRandom &&
                                                         GameState.Instance.Random.GetType() != RandomType.SetRandom)
                    return;

                if (_currentBattleHistory != null)
                {
                    var parrent = _currentBattleHistory.GetParrent();
                    if (parrent == null)
                    {
                        var newHistoryToShow = new List<HistoryToShow>();
                        _currentBattleHistory.FillHistories(newHistoryToShow, null);
                        if (newHistoryToShow.Count > 0)
                        {
                            GameEventHolder.Instance.AddToBattleHistory(newHistoryToShow);
                            GameState.Instance.Logger.Log("History");
                        }

                        _historyList.Add(_currentBattleHistory);
                    }

                    // For a root, the parent is null, so after this call no history is open.
                    _currentBattleHistory = parrent;
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Calls CloseCurrentHistory until nothing is open, stopping after 30 calls, so a chain
        /// deeper than 30 stays partly open. Example: a root with two nested children open takes
        /// three calls; the last one publishes and archives the root.
        /// </summary>
        public void CloseAllHistory()
        {
            if (GameState.Instance.Random != null && GameState.Instance.Random.GetType() != RandomType.BushidoRandom &&
                                                     GameState.Instance.Random.GetType() != RandomType.SetRandom)
                return;

            int depth = 0;
            while (_currentBattleHistory != null && depth < 30)
            {
                CloseCurrentHistory();
                depth++;
            }
        }

        /// <summary>
        /// Goes to the innermost open node; with nothing open the dice are dropped. The other Save
        /// methods follow the same rule.
        /// </summary>
        public void SaveDice(string unitId, Dice dice)
        {
            try
            {
                if (_currentBattleHistory != null)
                    _currentBattleHistory.SaveDice(unitId, dice);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void SaveUnitStatChange(string unitId, string stat, int changevalue)
        {
            try
            {
                if (_currentBattleHistory != null)
                {
                    _currentBattleHistory.SaveUnitStatChange(unitId, stat, changevalue);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void SaveUnitDiceEffect(string uniqId, List<Pair<AbilityType, int>> diceEffects)
        {
            try
            {
                if (_currentBattleHistory != null)
                {
                    _currentBattleHistory.SaveUnitDiceEffect(uniqId, diceEffects);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void SaveUnitDie(string uniqId)
        {
            try
            {
                if (_currentBattleHistory != null)
                {
                    _currentBattleHistory.SaveUnitDie(uniqId);
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
