/*
 * Groups battle events into histories that are opened by an ability, an action, or a map token on
 * a hex. It can close the current history or all of them, and it records dice, stat changes, dice
 * effects and deaths, each keyed by a unit id string.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface IHistoryManager
    {
        void StartNewHistory(Ability type);
        void StartNewHistory(BushidoAction type);
        void StartNewHistory(MapTokenType type, Hex hex);
        void CloseCurrentHistory();
        void CloseAllHistory();
        void SaveDice(string unitId, Dice dice);
        void SaveUnitStatChange(string unitId, string stat, int changevalue);
        void SaveUnitDiceEffect(string uniqId, List<Pair<AbilityType, int>> diceEffects);
        void SaveUnitDie(string uniqId);
    }
}
