// Unit.cs
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Interfaces;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Target;
using Assets.Logic.LogicBushido.Views;
using UnityEngine;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Data.Units
{
    /// <summary>
    /// With MemberSerialization.OptIn, only members marked JsonProperty are serialized. _movePath,
    /// _name, DoReload, Experience, _config, StartPositionOnMap, both listeners, _roundHistory and
    /// CurrentRoundInfo are left out of the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Unit : ICloneable
    {
        /// <summary>
        /// Each ClassType value maps through _dictionaryClassName to a substring of UnitCode, and
        /// IsClass tests membership by that substring.
        /// </summary>
        public enum ClassType
        {
            Assigaru
        }

        [JsonProperty]
        public string UniqId;
        [JsonProperty]
        public string UnitCode;
        [JsonProperty]
        public bool IsSkipTurn;
        /// <summary>
        /// Current stat values keyed by stat name. Many members index "Toughness" directly and
        /// throw without it, so PrepareForBattle must fill this before those members are used.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, int> InGameStats;
        /// <summary>
        /// Abilities currently attached to the unit. An ability's Id is also the key of its entry
        /// in _effects while that ability is active.
        /// </summary>
        [JsonProperty]
        List<Ability> _abilityesApplyed;
        /// <summary>
        /// Keyed by modificator Name. AffectTo names either a stat, which is summed by
        /// CalcModificatorsForStat, or "Mastery", which is summed into the dice count.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, UnitModificatorData> Modificators;
        [JsonProperty]
        public string OwnerId;
        /// <summary>
        /// Visual buff markers. ApplyBuffView keeps them unique by Id.
        /// </summary>
        [JsonProperty]
        List<BuffViewData> _buffViewDatas;
        /// <summary>
        /// Hexes of the current move, in travel order. An empty list means the unit is not moving.
        /// </summary>
        List<Hex> _movePath;
        /// <summary>
        /// An empty value makes Name fall back to the configured name for UnitCode.
        /// </summary>
        string _name = string.Empty;
        public bool DoReload;
        public int Experience;
        /// <summary>
        /// UniqIds of the units this unit has killed. GetKilledCount returns how many there are.
        /// </summary>
        [JsonProperty]
        List<string> _killedUnits = new List<string>();
        [JsonProperty]
        public bool ReThrow;
        [JsonProperty]
        public int ReThrowCount;

        /// <summary>
        /// "asw" is matched as a substring of UnitCode, not compared to the whole code.
        /// </summary>
        readonly Dictionary<ClassType, string> _dictionaryClassName = new Dictionary<ClassType, string>()
        {
            {ClassType.Assigaru, "asw"}
        };

        ConfigData _config;
        public int StartPositionOnMap;

        /// <summary>
        /// Each listener is set by assignment, so registering a second listener replaces the first.
        /// </summary>
        Action<Unit> _onUpdateUnitData;
        Action<Unit> _onRecalculateAbilityes;

        /// <summary>
        /// The targeter type and its data are stored, not a targeter object. A targeter is rebuilt
        /// through TargeterFactory each time one is needed.
        /// </summary>
        [JsonProperty]
        TargeterType _targeterType;
        [JsonProperty]
        TargetData _targetData;

        List<RoundInfo> _roundHistory;
        /// <summary>
        /// Maps an ability Id to an effect id, which is a key into Game.I.Config.Effects. Each
        /// ability has at most one entry: AddEffect ignores a key that already exists.
        /// </summary>
        [JsonProperty]
        Dictionary<string, string> _effects;
        [JsonProperty]
        UnitState _state;
        [JsonProperty]
        UnitState _possibleState;
        [JsonProperty]
        bool _isNeedSync;

        /// <summary>
        /// Per-round counters, cleared by ResetCounter.
        /// </summary>
        [JsonProperty]
        int _moveOnRoundCount;
        [JsonProperty]
        int _damageOnRoundCount;
        [JsonProperty]
        int _armorOnRoundCount;
        /// <summary>
        /// The size of the most recent increase to _damageOnRoundCount, written by the
        /// DamageOnRoundCount setter.
        /// </summary>
        [JsonProperty]
        int _damageOnLastHitCount;
        [JsonProperty]
        int _armorOnLastHitCount;
        [JsonProperty]
        int _healOnRoundCount;
        /// <summary>
        /// Cleared to 0 by ResetCounter.
        /// </summary>
        [JsonProperty]
        public int AvoidDamage;
        /// <summary>
        /// Dice saved during the round. A non-null _attackDice is what IsAttackThisTurn reports as
        /// an attack this turn.
        /// </summary>
        [JsonProperty]
        Dice _attackDice;
        [JsonProperty]
        Dice _defenceDice;
        public RoundInfo CurrentRoundInfo;  

        /// <summary>
        /// _targetData is not set here. Clone calls _targetData.Clone(), so SetTargeter or
        /// ResetTargeter must run first; PrepareForBattle does this.
        /// </summary>
        public Unit()
        {
            InGameStats = new Dictionary<string, int>();
            Modificators = new Dictionary<string, UnitModificatorData>();

            _roundHistory = new List<RoundInfo>();
            _effects = new Dictionary<string, string>();

            _movePath = new List<Hex>();
            _buffViewDatas = new List<BuffViewData>();
            _abilityesApplyed = new List<Ability>();
            _config = null;
            DoReload = false;
        }

        public string Name
        {
            // An explicit name wins; otherwise the name comes from the unit config entry for
            // UnitCode.
            get { return String.IsNullOrEmpty(_name) ? Game.I.Config.Units[UnitCode].Name : _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Snapshot of applied abilities as their Ids. An empty input list yields a null
        /// ApplyedAbilities rather than an empty list.
        /// </summary>
        public struct ApplyedAbilityes
        {
            public List<string> ApplyedAbilities;

            public ApplyedAbilityes(List<Ability> abilityes)
            {
                if (abilityes.Count>0)
                {
                    ApplyedAbilities = new List<string>();

                    foreach (Ability ability in abilityes)
                    {
                        ApplyedAbilities.Add(ability.Id);
                    }
                }
                else
                {
                    ApplyedAbilities = null;
                }
            }
        }

        #region Clone

        /// <summary>
        /// MemberwiseClone gives a shallow copy, which then gets its own copies of stats, effects,
        /// kills, abilities, buff views and target data. Modificators, _movePath and the saved dice
        /// are not replaced, so the copy shares those objects with the original.
        /// </summary>
        public object Clone()
        {
            var unit = (Unit)MemberwiseClone();

            unit.UniqId = UniqId;
            unit.UnitCode = UnitCode;
            unit.IsSkipTurn = IsSkipTurn;
            unit.InGameStats = new Dictionary<string, int>(InGameStats);
            unit._abilityesApplyed = Utils.Clone(_abilityesApplyed);
            unit.OwnerId = OwnerId;
            unit._effects = new Dictionary<string, string>(_effects);
            unit.ReThrow = ReThrow;
            unit.ReThrowCount = ReThrowCount;

            unit._targeterType = _targeterType;
            unit._targetData = _targetData.Clone();

            unit._state = _state;
            unit._possibleState = _possibleState;

            unit._killedUnits = new List<string>(_killedUnits);
            unit._buffViewDatas = Utils.Clone(_buffViewDatas);
            return unit;
        }

        #endregion

        public List<BuffViewData> BuffViewDatas
        {
            get { return _buffViewDatas; }
        }

        public int Tier
        {
            get { return Game.I.Config.Units[UnitCode].Tier; }
        }

        /// <summary>
        /// The setter also records the size of this increase as the last-hit value. For example,
        /// with a round total of 3, adding 2 sets _armorOnLastHitCount to 2 and the total to 5.
        /// </summary>
        int ArmorOnRoundCount
        {
            get { return _armorOnRoundCount; }
            set
            {
                _armorOnLastHitCount = value - _armorOnRoundCount;
                _armorOnRoundCount = value;
            }
        }

        /// <summary>
        /// Works the same way as ArmorOnRoundCount. With a round total of 4, adding 3 sets
        /// _damageOnLastHitCount to 3 and the total to 7.
        /// </summary>
        int DamageOnRoundCount
        {
            get { return _damageOnRoundCount; }
            set
            {
                _damageOnLastHitCount = value - _damageOnRoundCount;
                _damageOnRoundCount = value;
            }
        }

        /// <summary>
        /// The count is change + Toughness + Mastery modificators + "Dice" effect values, clamped
        /// to at least 1. For example, Toughness 2, change -1, Mastery -1 and a Dice effect of -1
        /// give -1, which is raised to 1. Each call also writes the dice effects to history.
        /// </summary>
        public int GetDiceCount(int change = 0)
        {
            int diceCount = change + InGameStats["Toughness"] + CalcModificatorsForDice() + CalcEffectFromEffect("Dice");
            
            GameState.Instance.HistoryManager.SaveUnitDiceEffect(UniqId, GetEffectsToDice());

            if (diceCount < 1)
            {
                diceCount = 1;
            }
            return diceCount;
        }

        /// <summary>
        /// Collects "Dice" and "OnlyMoral" effects, each paired with the type of the ability that
        /// owns it. AbilityType.None is used when the owning ability is no longer applied.
        /// </summary>
        List<Pair<AbilityType, int>> GetEffectsToDice()
        {
            int coutDice = 0;
            var list = new List<Pair<AbilityType, int>>();
            foreach (KeyValuePair<string, string> effect in _effects)
            {
                if (Game.I.Config.Effects[effect.Value].Key.Equals("Dice") || Game.I.Config.Effects[effect.Value].Key.Equals("OnlyMoral"))
                {
                    list.Add(new Pair<AbilityType, int>(GetAbilityById(effect.Key), Game.I.Config.Effects[effect.Value].Value));
                }
            }
            return list;
        }

        AbilityType GetAbilityById(string key)
        {
            Ability ability = _abilityesApplyed.FirstOrDefault(x => x.Id.Equals(key));
            if (ability != null)
                return ability.AbilityType;

            return AbilityType.None;
        }

        /// <summary>
        /// Same sum as GetDiceCount, but without effect values and without writing history.
        /// </summary>
        public int GetDiceCountNoEffect(int change = 0)
        {
            int diceCount = change + InGameStats["Toughness"] + CalcModificatorsForDice();
            if (diceCount < 1)
            {
                diceCount = 1;
            }
            return diceCount;
        }

        public bool HaveEffect()
        {
            return _effects.Count > 0;
        }

        /// <summary>
        /// A ranged unit counts as melee while it has a MakeMeleeDebuf ability applied.
        /// </summary>
        public bool IsRange
        {
            get
            {
                return Game.I.Config.Units[UnitCode].IsRange && !HaveAbilityWithType(Abilities.AbilityType.MakeMeleeDebuf);
            }
        }

        /// <summary>
        /// Only "Mastery" modificators change the dice count. Other modificators go through
        /// CalcModificatorsForStat.
        /// </summary>
        int CalcModificatorsForDice()
        {
            return Modificators.Where(modificator => modificator.Value.AffectTo == "Mastery").Sum(modificator => modificator.Value.Value);
        }

        /// <summary>
        /// Replaces any previous path with the hexes of the track steps, in track order.
        /// </summary>
        public void FillMovePath(PathTrack track)
        {
            _movePath.Clear();
            foreach (PathTrack.TrackStep step in track.Track)
            {
                _movePath.Add(step.Hex);
            }
        }

        public void ClearMovePath()
        {
            _movePath.Clear();
        }

        public bool IsUnitMoving()
        {
            return _movePath.Count > 0;
        }

        /// <summary>
        /// Finds the hex by reference equality and returns the one after it. Returns null when the
        /// hex is absent or is the last one: on path [A,B,C], B gives C and C gives null.
        /// </summary>
        public Hex GetNextHex(Hex hex)
        {
            var index = _movePath.IndexOf(_movePath.FirstOrDefault(x => x == hex));

            if (index != -1 && _movePath.Count > index + 1)
            {
                return _movePath[index + 1];
            }

            return null;
        }

        /// <summary>
        /// The hex must be on the path, because First throws InvalidOperationException otherwise.
        /// The first hex of the path gives null.
        /// </summary>
        public Hex GetPrevHex(Hex hex)
        {
            var index = _movePath.IndexOf(_movePath.First(x => x == hex));

            if (index != -1 && index > 0)
            {
                return _movePath[index - 1];
            }

            return null;
        }

        /// <summary>
        /// Returns false for types missing from _dictionaryClassName. Otherwise it checks whether
        /// UnitCode contains the mapped substring.
        /// </summary>
        public bool IsClass(ClassType type)
        {
            return !_dictionaryClassName.ContainsKey(type) ? false : UnitCode.Contains(_dictionaryClassName[type]);
        }

        /// <summary>
        /// The hash string is only the JSON of InGameStats. Effects, abilities and modificators do
        /// not affect it.
        /// </summary>
        public string GetUnitHashString()
        {
            return Utils.ToJson(InGameStats);
        }

        /// <summary>
        /// The value is logged even when the key already exists. For a duplicate key the first
        /// value is kept and the new one is dropped.
        /// </summary>
        public void AddEffect(string key, string value)
        {
            GameState.Instance.Logger.Log("Effect", value);
            if (_effects == null)
                _effects = new Dictionary<string, string>();

            if (_effects.ContainsKey(key))
                return;

            _effects.Add(key, value);
            SyncUnit();
        }

        /// <summary>
        /// Matches by effect id (the value). HaveEffectWithId matches by ability Id (the key).
        /// </summary>
        public bool HaveEffectWithName(string name)
        {
            return _effects.Any(x => x.Value.Equals(name));
        }

        public List<string> GetAllEffectValues()
        {
            var list = new List<string>();
            foreach (var effect in _effects)
                list.Add(effect.Value);

            return list;
        }

        public void SetState(UnitState state)
        {
            _state = state;
        }

        public UnitState GetPossibleState()
        {
            return _possibleState;
        }

        public void SetPossibleState(UnitState state)
        {
            _possibleState = state;
        }

        public bool HaveAbilityWithId(string Id)
        {
            return _abilityesApplyed.Any(x => x.Id.Equals(Id));
        }

        public bool HaveAbilityWithType(Abilities.AbilityType type)
        {
            return _abilityesApplyed.Any(x => x.AbilityType == type);
        }

        public bool HaveEffectWithId(string Id)
        {
            return _effects.Any(x => x.Key.Equals(Id));
        }

        /// <summary>
        /// UnitUniqId is stamped and the add animation queued only when no buff view with the same
        /// Id is present.
        /// </summary>
        public void ApplyBuffView(BuffViewData data)
        {
            if (!_buffViewDatas.Any(x => x.Id.Equals(data.Id)))
            {
                data.UnitUniqId = UniqId;
                _buffViewDatas.Add(data);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.AddBuffView, UniqId, data, null, null);
            }
        }

        public UnitState GetState()
        {
            return _state;
        }

        /// <summary>
        /// A positive morale is multiplied by the value of every "MoralMulti" effect before the
        /// room adjusts it. For example, 3 with two multipliers of 2 gives 12. Zero or negative
        /// morale skips the multipliers.
        /// </summary>
        public int CalcNewMoral(int moral)
        {
            foreach (string id in _effects.Values)
            {
                if (Game.I.Config.Effects[id].Key.Equals("MoralMulti") && moral > 0)
                {
                    moral *= Game.I.Config.Effects[id].Value;
                }
            }
            return GameState.Instance.CurrentRoom.CalcNewMoral(moral);
        }

        /// <summary>
        /// Sums the values of effects whose configured Key equals affectTo. Effect ids missing from
        /// the config are skipped.
        /// </summary>
        public int CalcEffectFromEffect(string affectTo)
        {
            int value = 0;
            foreach (string id in _effects.Values)
            {
                if (Game.I.Config.Effects.ContainsKey(id) && Game.I.Config.Effects[id].Key.Equals(affectTo))
                    value += Game.I.Config.Effects[id].Value;
            }
            return value;
        }

        public bool IsUnderEffect(string affectTo)
        {
            foreach (string id in _effects.Values)
            {
                if (Game.I.Config.Effects.ContainsKey(id) && Game.I.Config.Effects[id].Key.Equals(affectTo))
                    return true;
            }
            return false;
        }

        public bool IsNeedSync()
        {
            return _isNeedSync;
        }

        public void SetNeedSync(bool value)
        {
            _isNeedSync = value;
        }

        /// <summary>
        /// A missing stat reads as 0. Otherwise the result is the base value plus the modificators
        /// aimed at that stat.
        /// </summary>
        public int GetGameStat(string stat)
        {
            return !InGameStats.ContainsKey(stat) ? 0 : InGameStats[stat] + CalcModificatorsForStat(stat);
        }

        /// <summary>
        /// Calls GetDiceCount, so history is written. A "Dummy" effect forces 0 dice and overrides
        /// the minimum of 1.
        /// </summary>
        public Dice GetUnitDice(int change = 0)
        {
            int diceCount = GetDiceCount(change);
            
            if (diceCount < 1)
            {
                diceCount = 1;
            }
            if (_effects.Any(x => Game.I.Config.Effects[x.Value].Key.Equals("Dummy")))
            {
                diceCount = 0;
            }
            return new Dice(diceCount, this);
        }

        /// <summary>
        /// Only abilities whose condition currently holds and that return a non-null effect are
        /// included.
        /// </summary>
        public List<Pair<AbilityType, Effect>> GetPossibleEffects()
        {
            var list = new List<Pair<AbilityType, Effect>>();
            foreach (Ability ability in _abilityesApplyed)
            {
                if (ability.CheckConditionComplete())
                {
                    Effect possibleEffect = ability.GetPossibleEffect();
                    if (possibleEffect != null)
                        list.Add(new Pair<AbilityType, Effect>(ability.AbilityType, possibleEffect));
                }
            }
            return list;
        }

        /// <summary>
        /// Absolute setter that drives the side effects of a stat change: history, per-round
        /// counters, logging, move-hex refresh, ability re-evaluation, death handling, animations
        /// and achievements.
        /// </summary>
        public void SetGameStat(string stat, int value)
        {
            int delta = value - InGameStats[stat];
            // Toughness is read before the write so the death check can compare the old value with
            // the new one.
            int old = InGameStats["Toughness"];

            GameState.Instance.HistoryManager.SaveUnitStatChange(UniqId, stat, delta);
            // Must run before the dictionary write, because SaveChangeStats computes the delta
            // from the value still stored.
            SaveChangeStats(stat, value);

            if (InGameStats.ContainsKey(stat))
            {
                InGameStats[stat] = value;
            }
            else
            {
                InGameStats.Add(stat, value);
            }

            // Agility changes are neither logged nor animated as a stat change; they go to
            // UnitAgilityChange further down.
            if (!stat.Equals("Agility"))
                GameState.Instance.Logger.Log(stat, value.ToString());

            // The available move hexes are recalculated only when this unit is the selected one.
            if (stat == "Agility" && GameState.Instance.CurrentRoom.SelectedUnit.Equals(UniqId))
            {
                GameState.Instance.CurrentRoom.GetAvailableMoveHexes();
            }

            // Abilities are re-evaluated after every stat change, because their conditions may
            // depend on the new value.
            CheckAbilityesEffects();

            // Death triggers when Toughness drops to 0 or below from a value of at least 0. For
            // example, 2→0 and 0→-1 both trigger; -1→-2 does not.
            if (stat.Equals("Toughness") && InGameStats["Toughness"] <= 0 && old >= 0)
            {
                GameState.Instance.HistoryManager.SaveUnitDie(UniqId);
                CheckThenDie();
            }

            if (stat != "Agility")
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ChangeGameStat, UniqId, stat, delta, null);
                // Losses on a unit the local player does not own count as damage dealt. For
                // example, Toughness 5→2 adds 3.
                if (delta < 0 && !OwnerId.Equals(GameState.Instance.MyId))
                {
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._totalDamageDealed, -delta);
                    
                }
            }
            else
            {
                GameState.Instance.ViewUpdater.UnitAgilityChange(this);
            }
        }

        /// <summary>
        /// Turns value into a delta. For Toughness, a positive delta counts as healing and a zero
        /// or negative delta counts as damage. For Armor, only losses count; for example, 4→1 adds
        /// 3 to the armor counter.
        /// </summary>
        void SaveChangeStats(string stat, int value)
        {
            value -= InGameStats[stat];
            if (stat.Equals("Toughness"))
            {
                if (value > 0) // Heal
                    _healOnRoundCount += value;
                else // Damage
                {
                    DamageOnRoundCount += Math.Abs(value);
                    GameState.Instance.ViewUpdater.DebugLog(UniqId+"- damageOnRoundCount - "+ _damageOnRoundCount);

                }
            }
            if (stat.Equals("Armor") && value < 0) //Damage
            {
                ArmorOnRoundCount += Math.Abs(value);
                GameState.Instance.ViewUpdater.DebugLog(UniqId + "- armorOnRoundCount - " + _armorOnRoundCount);
            }
        }

        /// <summary>
        /// Accumulates movement spent this round. ResetGameStat("Agility") and ResetCounter clear
        /// it.
        /// </summary>
        public void MoveCountChange(int value)
        {
            _moveOnRoundCount += value;
        }

        public bool IsUnitMove()
        {
            return _moveOnRoundCount > 0;
        }

        public int GetMoveCount()
        {
            return _moveOnRoundCount;
        }

        void SyncUnit()
        {
        }

        /// <summary>
        /// An existing stat is reset through SetGameStat, with history, animation and death checks.
        /// A missing stat is added silently with the room's value.
        /// </summary>
        public void ResetGameStat(string stat)
        {
            if (InGameStats.ContainsKey(stat))
            {
                SetGameStat(stat, GameState.Instance.CurrentRoom.GetStatForUnit(UniqId, stat));
            }
            else
            {
                InGameStats.Add(stat, GameState.Instance.CurrentRoom.GetStatForUnit(UniqId, stat));
            }

            if(stat.Equals("Agility"))
            {
                _moveOnRoundCount = 0;
            }
            SyncUnit();
        }

        public int CalcModificatorsForStat(string stat)
        {
            return Modificators.Where(m => m.Value.AffectTo == stat).Sum(m => m.Value.Value);
        }

        public UnitModificatorData GetModificator(string modName)
        {
            return !Modificators.ContainsKey(modName) ? null : Modificators[modName];
        }

        /// <summary>
        /// Relative change applied through SetGameStat. A missing stat is instead added with value
        /// as its absolute amount and none of the side effects.
        /// </summary>
        public void ChangeGameStat(string stat, int value)
        {
            if (InGameStats.ContainsKey(stat))
            {
                SetGameStat(stat, InGameStats[stat] + value);
            }
            else
            {
                InGameStats.Add(stat, value);
            }
        }

        /// <summary>
        /// Only records the ability and logs it once the game has started. InitAndApplyAbility is
        /// the path that also calls Apply.
        /// </summary>
        public void ApplyAbility(Ability ability)
        {
            _abilityesApplyed.Add(ability);
            if (GameState.Instance.CurrentRoom != null && GameState.Instance.CurrentRoom.IsGameStarted)
            {
                GameState.Instance.Logger.Log("ability", ability.AbilityType.ToString());
            }
        }

        /// <summary>
        /// True only when the unit has the "cantabilitytarget" effect, the ability's card is not a
        /// unit card, and the selected unit has the same owner as this one.
        /// </summary>
        public bool CantUseAbilityOnUnit(AbilityType type)
        {
            return HaveEffectWithName("cantabilitytarget") && IsAbilityInOrder(type) && GameState.Instance.CurrentRoom.GetSelectedUnit != null && GameState.Instance.CurrentRoom.GetSelectedUnit.OwnerId.Equals(OwnerId);
        }

        /// <summary>
        /// Uses the first configured card with this ability type. Unit cards return false.
        /// </summary>
        bool IsAbilityInOrder(AbilityType type)
        {
            var cardStatic = Game.I.Config.Cards.Values.First(x => x.AbilityType == type);
            
            if (cardStatic == null)
                return false;
            return !cardStatic.IsUnitCard;
        }

        public bool IsEnemy(Unit unit)
        {
            return unit.OwnerId != OwnerId;
        }

        public bool IsUserEnemy(string userId)
        {
            return userId != OwnerId;
        }

        public bool IsMyEnemy()
        {
            return OwnerId != GameState.Instance.MyId;
        }

        /// <summary>
        /// Reads raw Toughness, without modificators. CheckThenDie uses GetGameStat, which includes
        /// them.
        /// </summary>
        public bool IsLive
        {
            get { return InGameStats["Toughness"] > 0; }
        }

        /// <summary>
        /// Sets Toughness to 0 through SetGameStat, which starts the death path when current
        /// Toughness is at least 0.
        /// </summary>
        public void Die()
        {
            SetGameStat("Toughness", 0);
        }

        /// <summary>
        /// Abilities are re-evaluated first, then Toughness is rechecked with modificators
        /// included. A unit that is still dead ends the round if it is the selected unit; otherwise
        /// it is removed from the queue.
        /// </summary>
        void CheckThenDie()
        {
            CheckAbilityesEffects();
            if (GetGameStat("Toughness") <= 0)
            {
                if (GameState.Instance.CurrentRoom.SelectedUnit.Equals(UniqId))
                {
                    GameController.ExecuteAction(ActionType.StartNewRound, new IntParams { Param = 4 }, null);
                }
                else
                {
                    GameState.Instance.CurrentRoom.DeleteDeadUnitFromQueue(UniqId);
                }
            }
        }

        /// <summary>
        /// Rebuilds the unit for battle. Stats come from unitC for each stat the unit config lists.
        /// Card abilities are applied, then global abilities unless the code contains "dummy".
        /// Modificators are cleared afterwards, so any added while abilities were applied are
        /// dropped. Finally the targeter is reset to the standard one.
        /// </summary>
        public void PrepareForBattle(UnitDynamicData unitC)
        {
            _config = Game.I.Config;
            InGameStats.Clear();

            foreach (KeyValuePair<string, int> key in _config.Units[UnitCode].Stats)
            {
                if (InGameStats.ContainsKey(key.Key))
                {
                    InGameStats[key.Key] = unitC.GetStat(key.Key);
                }
                else
                {
                    InGameStats.Add(key.Key, unitC.GetStat(key.Key));
                }
            }

            // Init and Apply from Card
            foreach (AbilityType type in unitC.AvailableAbilityIds)
                InitAndApplyAbility(type);

            // Init and Apply Global Ability
            if (!unitC.UnitCode.Contains("dummy"))
                foreach (AbilityType type in _config.GlobalAbilities)
                    InitAndApplyAbility(type);

            Modificators.Clear();
            ResetTargeter();
        }

        public void DispellAbility(AbilityType abtype)
        {
            // Agility is restored to its room value by a direct write, which bypasses SetGameStat.
            // The ChangeGameStat call that follows then subtracts the movement already spent, with
            // history. For example, base 4 with 3 moved gives 1.
            InGameStats["Agility"] = GameState.Instance.CurrentRoom.GetStatForUnit(UniqId, "Agility");
            ChangeGameStat("Agility", -_moveOnRoundCount);
            var availableToDeletionAbilities = new List<Ability>();
            foreach (Ability ability in _abilityesApplyed)
            {
                // Only applied abilities of type abtype are removed. Abilities the room lists for
                // this unit are excluded, and CantAttack is never removed here.
                if (GameState.Instance.CurrentRoom.GetUnitAbilities(UniqId).All(x => x != ability.AbilityType) && ability.AbilityType != AbilityType.CantAttack && ability.AbilityType == abtype)
                {
                    availableToDeletionAbilities.Add(ability);
                }
            }
            foreach (Ability ability in availableToDeletionAbilities)
            {
                if (_effects.ContainsKey(ability.Id))
                {
                    _effects.Remove(ability.Id);
                }
                GameState.Instance.Logger.Log("ability remove", ability.AbilityType.ToString());
                _abilityesApplyed.Remove(ability);
            }

            var deleteViewDatas = new List<string>();
            foreach (BuffViewData data in _buffViewDatas)
            {
                // Buff views that time out (one-round and one-turn) are removed on any dispel, besides
                // those the checker flags.
                if (GameState.Instance.BuffViewDeleteConditionChecker.IsNeedToDelete(data) || data.BuffType == BuffType.OneRoundBuffView || data.BuffType == BuffType.OneTurnBuffView)
                {
                    deleteViewDatas.Add(data.Id);
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.RemoveBuffView, UniqId, data, null, null);
                }
                    
            }
            foreach (var id in deleteViewDatas)
            {
                _buffViewDatas.RemoveAll(x => x.Id.Equals(id));
            }
            GameState.Instance.ViewUpdater.CheckBuffList(UniqId, _buffViewDatas);

        }

        /// <summary>
        /// Same steps as DispellAbility, but every applied ability type is a candidate except
        /// room-listed abilities, CantAttack and global abilities. It also resets the targeter when
        /// needed and refreshes the selected unit's moves.
        /// </summary>
        public void DispellAll()
        {
            InGameStats["Agility"] = GameState.Instance.CurrentRoom.GetStatForUnit(UniqId, "Agility");
            ChangeGameStat("Agility", -_moveOnRoundCount);
            var availableToDeletionAbilities = new List<Ability>();
            foreach (Ability ability in _abilityesApplyed)
            {
                if (GameState.Instance.CurrentRoom.GetUnitAbilities(UniqId).All(x => x != ability.AbilityType) && ability.AbilityType != AbilityType.CantAttack && Game.I.Config.GlobalAbilities.All(y => y != ability.AbilityType) /*Не снимается системные заклинания*/)
                {
                    availableToDeletionAbilities.Add(ability);
                }
            }
            foreach (Ability ability in availableToDeletionAbilities)
            {
                if (_effects.ContainsKey(ability.Id))
                {
                    _effects.Remove(ability.Id);
                }
                GameState.Instance.Logger.Log("ability remove", ability.AbilityType.ToString());
                _abilityesApplyed.Remove(ability);
            }

            var deleteViewDatas = new List<string>();
            foreach (BuffViewData data in _buffViewDatas)
            {
                if (GameState.Instance.BuffViewDeleteConditionChecker.IsNeedToDelete(data) || data.BuffType == BuffType.OneRoundBuffView || data.BuffType == BuffType.OneTurnBuffView)
                {
                    deleteViewDatas.Add(data.Id);
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.RemoveBuffView, UniqId, data, null, null);
                }

            }
            foreach (var id in deleteViewDatas)
            {
                _buffViewDatas.RemoveAll(x => x.Id.Equals(id));
            }
            GameState.Instance.ViewUpdater.CheckBuffList(UniqId, _buffViewDatas);

            UnitTargeter targeter = GameState.Instance.TargeterFactory.GetTargeter(_targeterType, _targetData);
            if (targeter.IsNeedToReset(this))
            {
                ResetTargeter();
            }

            GameState.Instance.ViewUpdater.UpdateSelectedUnitAvaliableMove();
        }

        /// <summary>
        /// When the current targeter reports it needs a reset, the standard targeter replaces it
        /// and is rebuilt before targets are read.
        /// </summary>
        public List<string> GetPossibleTarget()
        {
            UnitTargeter targeter = GameState.Instance.TargeterFactory.GetTargeter(_targeterType, _targetData);
            if (targeter.IsNeedToReset(this))
            {
                ResetTargeter();
                targeter = GameState.Instance.TargeterFactory.GetTargeter(_targeterType, _targetData);
            }
            return targeter.GetAvailableTargets();
        }

        /// <summary>
        /// After the same reset check, the unit counts as confused when its targeter is the
        /// no-target kind.
        /// </summary>
        public bool IsUnitConfused()
        {
            UnitTargeter targeter = GameState.Instance.TargeterFactory.GetTargeter(_targeterType, _targetData);
            if (targeter.IsNeedToReset(this))
            {
                ResetTargeter();
                targeter = GameState.Instance.TargeterFactory.GetTargeter(_targeterType, _targetData);
            }
            return targeter is UnitTargeterNoTarget;
        }

        /// <summary>
        /// The given TargetData is bound to this unit's id and kept by reference.
        /// </summary>
        public void SetTargeter(TargeterType Type, TargetData Data)
        {
            _targeterType = Type;
            _targetData = Data;
            _targetData.SetUnitId(UniqId);
        }

        public void ResetTargeter()
        {
            SetTargeter(TargeterType.Standart, new TargetData().SetUnitId(UniqId));
        }

        /// <summary>
        /// Builds an ability bound to this unit and its owner. Apply runs before the ability is
        /// recorded in _abilityesApplyed.
        /// </summary>
        public Ability InitAndApplyAbility(AbilityType type)
        {
            AbilityData data = new AbilityData();
            data.UnitUniqId = UniqId;
            data.UserId = OwnerId;
            Ability ability = AbilityFactory.GetAbility(type, data);
            ability.Apply();
            ApplyAbility(ability);

            return ability;
        }

        public void SyncInGameStats(Dictionary<string, int> stats)
        {
        }

        internal void ApplyEnviromentEffect(CellEffectsData effect)
        {
        }

        /// <summary>
        /// OutNumbered is added when there are 3 or more unit cells and removed otherwise.
        /// Surrounded needs at least 2 cells and some cell whose mirror, relative to cell, matches
        /// another listed cell by hex X and Y.
        /// </summary>
        internal void TryApplyModificators(CellData cell, List<CellData> unitsCells)
        {
            if (unitsCells.Count >= 3) // add out numbered
            {
                var outnumbered = Game.I.Config.GetModificator("OutNumbered");
                AddModificator(outnumbered);
            }
            else
            {
                RemoveModificator("OutNumbered");
            }

            // NoEnemyAround is set true once a mirrored pair is found. Surrounded is removed only
            // while it stays false.
            bool NoEnemyAround = false;
            if (unitsCells.Count >= 2) // add surrounded
            {

                foreach (var unitsCell in unitsCells)
                {
                    var mirrorCell = cell.GetMirrorCell(unitsCell);
                    
                    var mirrorUnit = unitsCells.FirstOrDefault(x => x.Hex.X == mirrorCell.Hex.X && x.Hex.Y == mirrorCell.Hex.Y);
                    if (mirrorUnit == null)
                    {
                        continue;
                    }
                    NoEnemyAround = true;
                    var surrounded = Game.I.Config.GetModificator("Surrounded");
                    AddModificator(surrounded);
                    break;
                }
            }

            if (!NoEnemyAround)
            {
                RemoveModificator("Surrounded");
            }
            SyncUnit();
        }
        public void RemoveModificator(string modName)
        {
            if (Modificators.ContainsKey(modName))
            {
                Modificators.Remove(modName);
            }
        }

        /// <summary>
        /// For a name that already exists, the new Timeout is added to the old one unless it is -1;
        /// for example, 2 plus 3 gives 5. Value and AffectTo are not updated. A new name gets a
        /// copy, so the passed object is not stored.
        /// </summary>
        public void AddModificator(UnitModificatorData modificator)
        {
            if (Modificators.ContainsKey(modificator.Name))
            {
                if (modificator.Timeout != -1)
                    Modificators[modificator.Name].Timeout += modificator.Timeout;
            }
            else
            {
                UnitModificatorData unitModificatorData = new UnitModificatorData
                {
                    Name = modificator.Name,
                    AffectTo = modificator.AffectTo,
                    Value = modificator.Value,
                    Timeout = modificator.Timeout
                };
                Modificators.Add(unitModificatorData.Name, unitModificatorData);
            }
        }

        /// <summary>
        /// Runs in phases: remove expired abilities, activate or deactivate the rest, prune buff
        /// views, refresh moves after a MakeMeleeDebuf removal, then drop effects whose ability is
        /// gone. Nothing runs for a player who has surrendered. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        public void CheckAbilityesEffects()
        {
            if (GameState.Instance.CurrentRoom.IsPlayerSurrender(OwnerId))
            {
                return;
            }

            try
            {
                var abilityesApplyedForDelete = new List<Ability>();
                foreach (Ability ability in _abilityesApplyed)
                {
                    try
                    {
                        if (ability.IsNeedToDelete())
                        {
                            abilityesApplyedForDelete.Add(ability);
                        }
                    }
                    catch (Exception ex)
                    {
                        GameState.Instance.Logger.LogException(ex.ToString());
                        // An ability whose expiry check throws is removed as if it had expired.
                        abilityesApplyedForDelete.Add(ability);
                    }
                }
                foreach (Ability ability in abilityesApplyedForDelete)
                {
                    if (_effects.ContainsKey(ability.Id))
                    {
                        _effects.Remove(ability.Id);
                    }
                    GameState.Instance.Logger.Log("ability remove", ability.AbilityType.ToString());
                    _abilityesApplyed.Remove(ability);
                }

                // Iterates over a copy, so changes to _abilityesApplyed made while an ability runs
                // cannot break the enumeration.
                var abilityesApplyedForChek = new List<Ability>(_abilityesApplyed);
                foreach (Ability ability in abilityesApplyedForChek)
                {
                    try
                    {
                        var conditionForActivate = ability.CheckConditionComplete();
                        if (!conditionForActivate && _effects.ContainsKey(ability.Id))
                        {
                            _effects.Remove(ability.Id);
                        }

                        // An ability whose Id already has an entry in _effects is not run again;
                        // that entry marks it as active. Do runs inside its own history record.
                        if (conditionForActivate && !_effects.ContainsKey(ability.Id))
                        {
                            GameState.Instance.Logger.Log("ability Do", ability.AbilityType.ToString());
                            GameState.Instance.HistoryManager.StartNewHistory(ability);
                            ability.Do();
                            GameState.Instance.HistoryManager.CloseCurrentHistory();
                        }
                    }
                    catch (Exception ex)
                    {
                        GameState.Instance.Logger.LogException(ex.ToString());
                        if (_effects.ContainsKey(ability.Id))
                        {
                            _effects.Remove(ability.Id);
                        }
                    }
                }

                var deleteViewDatas = new List<string>();
                foreach (BuffViewData data in _buffViewDatas)
                {
                    if (GameState.Instance.BuffViewDeleteConditionChecker.IsNeedToDelete(data))
                    {
                        deleteViewDatas.Add(data.Id);
                        GameState.Instance.ViewUpdater.AddAnimation(AnimationType.RemoveBuffView, UniqId, data, null, null);
                    }

                }
                foreach (var id in deleteViewDatas)
                {
                    _buffViewDatas.RemoveAll(x => x.Id.Equals(id));
                }
                GameState.Instance.ViewUpdater.CheckBuffList(UniqId, _buffViewDatas);

                // Losing MakeMeleeDebuf changes IsRange, so the selected unit's available moves
                // are refreshed.
                if (abilityesApplyedForDelete.Any(x => x.AbilityType == AbilityType.MakeMeleeDebuf))
                {
                    GameState.Instance.ViewUpdater.UpdateSelectedUnitAvaliableMove();
                }

                // Effects whose key no longer matches any applied ability Id are removed.
                var effectesForDelete = new List<string>();
                foreach (var effect in _effects)
                {
                    if (!_abilityesApplyed.Any(x => x.Id.Equals(effect.Key)))
                    {
                        effectesForDelete.Add(effect.Key);
                    }
                }
                foreach (var key in effectesForDelete)
                {
                    _effects.Remove(key);
                }

                SyncUnit();


            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }

        }

        /// <summary>
        /// True when any neighbour of the unit's cell holds a unit with a different owner.
        /// </summary>
        public bool HasEnemyInControlZone()
        {
            var cell = GameState.Instance.DynamycMap.GetCell(GameState.Instance.DynamycMap.GetUnitHex(UniqId));
            foreach (var neighbour in cell.AllNeighbours())
            {
                if (GameState.Instance.CurrentRoom.GetMap().IsUnitOnCell(neighbour) &&
                    GameState.Instance.CurrentRoom.GetMap().GetUnitOnCell(neighbour).IsEnemy(this))
                {
                    return true;
                }
            }
            return false;
        }

        public void AddSyncListener(Action<Unit> func)
        {
            _onUpdateUnitData = func;
        }

        public void AddRecalculateListener(Action<Unit> func)
        {
            _onRecalculateAbilityes = func;
        }

        /// <summary>
        /// Returns the live list, so callers' changes affect the unit.
        /// </summary>
        public List<Ability> GetApplyedAbility()
        {
            return _abilityesApplyed;
        }

        public void SetApplyedAbility(ApplyedAbilityes abilityes)
        {

            if (_abilityesApplyed == null)
            {
                _abilityesApplyed = new List<Ability>();
            }
            foreach (var applyedAbility in abilityes.ApplyedAbilities)
            {
                
            }
        }

        public bool IsFireShoot
        {
            get { return false; }
        }

        /// <summary>
        /// Clears the per-round counters, re-throw flag and saved dice. The last-hit damage and
        /// armor values are not reset.
        /// </summary>
        internal void ResetCounter()
        {
            _moveOnRoundCount = 0;
            _healOnRoundCount = 0;
            _damageOnRoundCount = 0;
            _armorOnRoundCount = 0;
            AvoidDamage = 0;
            ReThrow = false;
            _attackDice = null;
            _defenceDice = null;
        }

        public bool IsAttackThisTurn()
        {
            return _attackDice != null;
        }

        public bool IsUnitTakeDamage()
        {
            return _damageOnRoundCount > 0 || _armorOnRoundCount > 0;
        }

        /// <summary>
        /// Total loss this round: Toughness damage plus armor damage.
        /// </summary>
        public int GetUnitTakeDamage()
        {
            return _damageOnRoundCount + _armorOnRoundCount;
        }

        public int GetUnitTakeDamageTh()
        {
            return _damageOnRoundCount;
        }

        public int GetUnitTakeDamageThLastHit()
        {
            return _damageOnLastHitCount;
        }

        /// <summary>
        /// Also refreshes the agility view, because the attack state is saved with the dice.
        /// </summary>
        public void SaveAttackDice(Dice dice)
        {
            _attackDice = dice;
            GameState.Instance.ViewUpdater.UnitAgilityChange(this);
        }

        public void SaveDefenceDice(Dice dice)
        {
            _defenceDice = dice;
        }
        
        public Dice GetAttackDice()
        {
            return _attackDice;
        }

        public Dice GetDefenceDice()
        {
            return _defenceDice;
        }

        /// <summary>
        /// Compares effective Agility, with modificators, against the room's base value.
        /// </summary>
        public bool IsFullAgility()
        {
            return GetGameStat("Agility") == GameState.Instance.CurrentRoom.GetStatForUnit(UniqId, "Agility");
        }

        public int GetKilledCount()
        {
            return _killedUnits.Count;
        }

        /// <summary>
        /// Always records the kill. Achievements count only for units the local player owns: range
        /// or melee is decided by IsRange at kill time. A unit code containing "pesnt" also counts
        /// victims of tier 4 or higher; the victim is looked up on the map by id.
        /// </summary>
        public void UnitKill(string unitId)
        {
            _killedUnits.Add(unitId);
            if (OwnerId.Equals(GameState.Instance.MyId))
            {
                if (IsRange)
                {
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._killByRange, 1);
                }
                else
                {
                    GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._killByMelee, 1); 
                }

                if (UnitCode.Contains("pesnt"))
                {
                    if (
                        Game.I.Config.Units[GameState.Instance.DynamycMap.GetUnitByUniqId(unitId).UnitCode].Tier >= 4)
                    {
                        GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._peasantKillSamurai, 1);
                    }
                }
               
            }
        }
    }
}
