/*
 * Display form of battle history, produced when GameHistoryManager closes a root history. It holds
 * the ability or map token type, owner and target, per-unit stat changes, dice and dice effects,
 * and a relation type. Child can point to a nested entry. Owner and Target start empty rather than
 * null.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;

namespace Assets.Logic.LogicBushido.Data
{
    public class HistoryToShow
    {
        public AbilityType AbilityType;
        public Dictionary<string, Dictionary<string, int>> UnitStatChanges;
        public Dictionary<string, Dice> UnitDices;
        public Dictionary<string, List<Pair<AbilityType, int>>> EffectToDices;
        public string Target = string.Empty;
        public string Owner = string.Empty;
        public MapTokenType TokenType;
        public HistoryToShow Child;

        public BattleHistoryElement.ObjectRelationType RelationType;

    }
}
