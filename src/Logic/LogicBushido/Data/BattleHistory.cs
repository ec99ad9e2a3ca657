/*
 * Records battle events as a tree of nodes, each an action, ability or map token, keeping dice per
 * unit, summed stat changes, dice effects and units that died under it. Constructors set the
 * parent reference, but a node joins its parent's child list only through SetNewChild, so both are
 * needed for it to be visited. FillHistories walks the tree depth-first and turns nodes that saved
 * dice, touched Toughness or Armor, or are leaf card abilities into HistoryToShow entries,
 * choosing relation, owner and target from the node kind and its parent chain. While doing so it
 * credits each recorded death to the opposing unit through UnitKill.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Logic.LogicBushido.Map;


namespace Assets.Logic.LogicBushido.Data
{
    public class BattleHistory
    {
        /// <summary>
        /// Null for a root node, which FillHistories then treats as having no ability or card
        /// parent.
        /// </summary>
        private BattleHistory _parent;
        private List<BattleHistory> _childList;
        /// <summary>
        /// Owner and target stay empty strings unless a constructor sets them; map-token nodes
        /// never set an owner.
        /// </summary>
        private string _owner = string.Empty;
        private HistoryType _historyType;
        private string _target = string.Empty;
        private List<string> _diedUnits = new List<string>();
        private AbilityType _abilityType;
        private MapTokenType _tokenType;
        private ActionType _actionType;
        /// <summary>
        /// Unit id to stat name to the summed change for that stat.
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> _unitStatChanges;
        private Dictionary<string, Dice> _unitDices;
        private Dictionary<string, List<Pair<AbilityType, int>>> _effectToDices;
        private bool _isClose;
        
        /// <summary>
        /// The target is whatever unit stands on the hex when the node is created.
        /// </summary>
        public BattleHistory(MapTokenType tokenType, Hex hex, BattleHistory parent)
        {
            _tokenType = tokenType;
            _target = GameState.Instance.DynamycMap.GetUnitOnHex(hex).UniqId;
            _historyType = HistoryType.MapToken;
            _parent = parent;
            _unitDices = new Dictionary<string, Dice>();
            _unitStatChanges = new Dictionary<string, Dictionary<string, int>>();
            _childList = new List<BattleHistory>();
            _effectToDices = new Dictionary<string, List<Pair<AbilityType, int>>>();
        }

        /// <summary>
        /// Owner and target come from the ability's data at creation.
        /// </summary>
        public BattleHistory(Ability ability, BattleHistory parent)
        {
            _abilityType = ability.AbilityType;
            _target = ability.Data.TargetUnitUniqId;
            _owner = ability.Data.UnitUniqId;
            _historyType = HistoryType.Ability;
            _parent = parent;
            _unitDices = new Dictionary<string, Dice>();
            _unitStatChanges = new Dictionary<string, Dictionary<string, int>>();
            _childList = new List<BattleHistory>();
            _effectToDices = new Dictionary<string, List<Pair<AbilityType, int>>>();
        }

        public BattleHistory(BushidoAction action, BattleHistory parent)
        {
            _actionType = action.ActionType;
            // Only shoot, kick and dumb-kick actions get a target, and their owner is the room's
            // selected unit at creation time; other actions keep empty strings.
            if (_actionType == ActionType.UnitShoot ||
                _actionType == ActionType.UnitKick ||
                _actionType == ActionType.DumbKick)
            {
                _target = action.TryParseTarget();
                _owner = GameState.Instance.CurrentRoom.SelectedUnit;
            }
            _historyType = HistoryType.Action;
            _parent = parent;
            _unitDices = new Dictionary<string, Dice>();
            _unitStatChanges = new Dictionary<string, Dictionary<string, int>>();
            _childList = new List<BattleHistory>();
            _effectToDices = new Dictionary<string, List<Pair<AbilityType, int>>>();
        }

        public AbilityType AbilityType
        {
            get { return _abilityType; }
        }

        public HistoryType HistoryType
        {
            get { return _historyType; }
        }

        public ActionType ActionType
        {
            get { return _actionType; }
        }

        public BattleHistory Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Does not touch the child's parent, which its constructor already set.
        /// </summary>
        public void SetNewChild(BattleHistory history)
        {
            _childList.Add(history);
        }

        public BattleHistory GetParrent()
        {
            return _parent;
        }

        /// <summary>
        /// The first dice for a unit is always kept, and later ones replace it only when UnCounted
        /// is false, so an uncounted roll never overwrites an earlier one.
        /// </summary>
        public void SaveDice(string unitId, Dice dice)
        {
            if (!_unitDices.ContainsKey(unitId))
            {
                _unitDices.Add(unitId, dice);
            }
            else
            {
                if (dice.UnCounted == false)
                {
                    _unitDices[unitId] = dice;
                }
            }
        }

        /// <summary>
        /// Repeated changes to the same stat add up: Armor -1 then -2 stores -3.
        /// </summary>
        public void SaveUnitStatChange(string unitId, string stat, int changevalue)
        {
            if (!_unitStatChanges.ContainsKey(unitId))
            {
                _unitStatChanges.Add(unitId, new Dictionary<string, int>());
            }
            if (!_unitStatChanges[unitId].ContainsKey(stat))
            {
                _unitStatChanges[unitId][stat] = changevalue;
            }
            else
            {
                _unitStatChanges[unitId][stat] = _unitStatChanges[unitId][stat] + changevalue;
            }
        }

        /// <summary>
        /// Stores the given list reference and replaces any earlier list for that unit.
        /// </summary>
        public void SaveUnitDiceEffect(string uniqId, List<Pair<AbilityType, int>> effectToDices)
        {
            if (!_effectToDices.ContainsKey(uniqId))
            {
                _effectToDices.Add(uniqId, effectToDices);
            }
            else
            {
                _effectToDices[uniqId] = (effectToDices);
            }
        }

        /// <summary>
        /// Nodes that fail both checks emit nothing, but their children are still visited with the
        /// same display parent. An entry with no display parent goes to the top-level list;
        /// otherwise it is set as that parent's single Child, so each later assignment replaces the
        /// earlier one.
        /// </summary>
        public void FillHistories(List<HistoryToShow> historys, HistoryToShow parent = null)
        {
            if (IsChangeStats()||IsAbilityUsed())
            {
                var HationbleHistory = new HistoryToShow();
                if (_historyType == HistoryType.Action)
                {
                    // Shoot maps to RangeAttack and kick to MeleeAttack, using the node's own
                    // owner and target.
                    if (_actionType == ActionType.UnitShoot || _actionType == ActionType.UnitKick)
                    {
                        HationbleHistory.RelationType = _actionType == ActionType.UnitShoot ? BattleHistoryElement.ObjectRelationType.RangeAttack : BattleHistoryElement.ObjectRelationType.MeleeAttack;
                        HationbleHistory.Owner = _owner;
                        HationbleHistory.AbilityType = AbilityType.None;
                        HationbleHistory.Target = _target;

                        if(_diedUnits.Count>0)
                            CheckKilledUnits(HationbleHistory.Owner, HationbleHistory.Target, _diedUnits);
                    }
                    else
                    {
                        // Other actions, DumbKick included, get a relation here only under an
                        // ability parent; otherwise no relation, owner or target is set.
                        if (_parent != null && _parent.HistoryType == HistoryType.Ability)
                        {
                            // An ability that sits directly under a card use is shown as the card
                            // use, with that ability's owner and target.
                            if (_parent.Parent!=null && _parent.Parent.HistoryType == HistoryType.Action && _parent.Parent.ActionType == ActionType.UseCard)
                            {
                                HationbleHistory.RelationType = BattleHistoryElement.ObjectRelationType.UseCard;
                                HationbleHistory.Owner = _parent._owner;
                                HationbleHistory.Target = _parent._target;

                                if (_diedUnits.Count > 0)
                                    CheckKilledUnits(HationbleHistory.Owner, HationbleHistory.Target, _diedUnits);
                            }
                            else
                            {
                                if (_actionType == ActionType.DumbKick)
                                {
                                    if (_parent.AbilityType == AbilityType.Opportunity ||
                                        _parent.AbilityType == AbilityType.SkilledWithJari)
                                    {
                                        HationbleHistory.RelationType = BattleHistoryElement.ObjectRelationType.Ability;
                                        // Takes the first unit the dice dictionary enumerates, or
                                        // null when no dice were saved, which leaves
                                        // CheckKilledUnits with nothing to credit.
                                        HationbleHistory.Owner = _unitDices.Keys.FirstOrDefault();
                                        HationbleHistory.Target = _target;
                                        if (_diedUnits.Count > 0)
                                            CheckKilledUnits(HationbleHistory.Owner, HationbleHistory.Target, _diedUnits);
                                    }
                                    else
                                    {
                                        HationbleHistory.RelationType = BattleHistoryElement.ObjectRelationType.Ability;
                                    }
                                }
                                else
                                {
                                    HationbleHistory.RelationType = BattleHistoryElement.ObjectRelationType.Ability;
                                }
                            }
                            // Every branch under an ability parent shows the parent's ability
                            // type.
                            HationbleHistory.AbilityType = _parent.AbilityType;
                        }
                    }
                }
                else if(_historyType==HistoryType.Ability)
                {
                    // An ability directly under a UseCard action is shown as the card use itself.
                    if (_parent != null && _parent.HistoryType == HistoryType.Action && _parent.ActionType==ActionType.UseCard)
                    {
                        HationbleHistory.RelationType = BattleHistoryElement.ObjectRelationType.UseCard;
                        HationbleHistory.Owner = _owner;
                        HationbleHistory.Target = _target;

                        if (_diedUnits.Count > 0)
                            CheckKilledUnits(HationbleHistory.Owner, HationbleHistory.Target, _diedUnits);
                    }
                    else
                    {
                        HationbleHistory.RelationType = BattleHistoryElement.ObjectRelationType.Ability;
                    }
                    HationbleHistory.AbilityType = AbilityType;
                }
                else if (_historyType == HistoryType.MapToken)
                {
                    // Map-token entries carry the token type and target but no owner.
                    HationbleHistory.RelationType = BattleHistoryElement.ObjectRelationType.MapToken;
                    HationbleHistory.TokenType = _tokenType;
                    HationbleHistory.Target = _target;
                }

                // Hands over this node's dictionaries by reference, so later Save calls on the
                // node show up in the entry.
                HationbleHistory.UnitDices = _unitDices;
                HationbleHistory.UnitStatChanges = _unitStatChanges;
                HationbleHistory.EffectToDices = _effectToDices;
                if (parent != null)
                {
                    parent.Child = HationbleHistory;
                }
                else
                {
                    historys.Add(HationbleHistory);
                }
                // This node's children attach under this entry instead of the incoming parent.
                parent = HationbleHistory;
            }
            
            // Children are visited in the order SetNewChild added them.
            foreach (BattleHistory history in _childList)
            {
                history.FillHistories(historys, parent);
            }
        }

        /// <summary>
        /// For each dead id, the kill is credited to the target when the owner died, and to the
        /// owner otherwise; ids with no matching unit on the map are skipped.
        /// </summary>
        private void CheckKilledUnits(string owner, string target, List<string> unitList)
        {
            foreach (var deadUnitId in unitList)
            {
                Unit unit = null;
                if (deadUnitId.Equals(owner))
                {
                    if (target != null)
                        unit = GameState.Instance.DynamycMap.GetUnitByUniqId(target);
                }
                else
                {
                    if (owner != null)
                        unit = GameState.Instance.DynamycMap.GetUnitByUniqId(owner);
                }
                if (unit != null) unit.UnitKill(deadUnitId);
            }
        }


        /// <summary>
        /// True only for a leaf ability directly under a UseCard action whose ability type matches
        /// at least one card in config.
        /// </summary>
        private bool IsAbilityUsed()
        {
           return _historyType == HistoryType.Ability && _childList.Count == 0 && _parent != null && _parent.HistoryType == HistoryType.Action
               && _parent.ActionType == ActionType.UseCard && Game.I.Config.Cards.Values.Any(x=>x.AbilityType == _abilityType);
        }

        /// <summary>
        /// Any saved dice qualifies, but stat changes count only when some unit has a Toughness or
        /// Armor entry.
        /// </summary>
        private bool IsChangeStats()
        {
            return _unitDices.Count>0 || _unitStatChanges.Any(x => x.Value.ContainsKey("Toughness") || x.Value.ContainsKey("Armor"));
        }

        /// <summary>
        /// Duplicate ids are kept, so CheckKilledUnits credits each occurrence.
        /// </summary>
        public void SaveUnitDie(string uniqId)
        {
            _diedUnits.Add(uniqId);
        }
    }

    /// <summary>
    /// A separate history element shape whose constructor defaults the relation to UseCard and
    /// creates empty targeter, stat and dice collections; EffectToDices is left null.
    /// </summary>
    public class BattleHistoryElement
    {
        public enum ObjectRelationType
        {
            MeleeAttack = 1,
            RangeAttack = 2,
            UseCard = 3,
            Ability = 4,
            MapToken = 5
        }
        public List<String> Targeters;
        public ObjectRelationType ActionType;
        public Dictionary<string, Dictionary<string, string>> DeltaStats;
        public Dictionary<string, Dice> UnitDices;
        public List<Pair<AbilityType, int>> EffectToDices;
        public string InitiatorUnitId = string.Empty;
        public AbilityType AbilityType = AbilityType.None;


        public BattleHistoryElement()
        {
            ActionType = ObjectRelationType.UseCard;
            Targeters = new List<string>();
            DeltaStats = new Dictionary<string, Dictionary<string, string>>();
            UnitDices = new Dictionary<string, Dice>();
        }
    }
}
