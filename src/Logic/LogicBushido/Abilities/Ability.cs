/*
 * Base class for every ability: it holds the serialized state (Id, the AbilityData with owner and
 * target, and round and turn bookkeeping) and declares the two hooks that subclasses implement, Do
 * for the effect and IsNeedToDelete for expiry. Json.NET serializes only the members marked
 * JsonProperty and routes through AbilityConverter. Apply stamps a fresh Id and the current round
 * and turn; the callers shown here call it before attaching the ability to a unit or room. Effects
 * added by subclasses are keyed by that Id. Shared helpers build localization keys from the
 * numeric AbilityType, push a buff view to the owning unit, add morale and test the ability's
 * conditions.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Conditions;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.JsonDotNet.Source;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    [JsonObject(MemberSerialization.OptIn)]
    [JsonConverter(typeof(AbilityConverter))]
    public abstract class Ability : ICloneable
    {
        [JsonProperty] public string Id;
        /// <summary>
        /// Set by Apply to the room's RoundNow, or to 0 when there is no room.
        /// </summary>
        [JsonProperty] protected int _currentRound;
        /// <summary>
        /// Set by Apply to the room's TurnNo; turn-limited subclasses expire once TurnNo moves past
        /// it.
        /// </summary>
        [JsonProperty] protected int _currentStep;
        /// <summary>
        /// Apply sets this and _startWorkOnRound to -1 only when a room exists; with no room they
        /// keep their prior values.
        /// </summary>
        [JsonProperty] protected int _startWorkOnStep;
        [JsonProperty] protected int _startWorkOnRound;
        [JsonProperty] public AbilityType AbilityType;
        [JsonProperty] public AbilityData Data;
        public abstract bool IsNeedToDelete();
        public abstract void Do();
        
        [JsonConstructor]
        public Ability()
        {
            // The type comes from the factory's lookup of the runtime subclass, so deserialized
            // instances get it as well, because this constructor is the JsonConstructor.
            AbilityType = AbilityFactory.GetAbilityType(this);
        }

        public void SetData(object data)
        {
            // Converts an untyped payload into AbilityData through Utils.DeSerialize and replaces
            // any earlier Data.
            Data = Utils.DeSerialize<AbilityData>(data);
        }

        public string GetDescriptionCode()
        {
            // The key embeds the enum's integer value, so a type whose value is 5 yields
            // "ability5_description". The type comes from the factory, not from the AbilityType
            // field.
            return "ability" + (int) AbilityFactory.GetAbilityType(this) + "_description";
        }

        public static string GetDescriptionCodeByType(AbilityType type)
        {
            return "ability" + (int) type + "_description";
        }

        public string GetNameCode()
        {
            return "ability" + (int) AbilityFactory.GetAbilityType(this) + "_name";
        }

        public static string GetNameCodeByType(AbilityType type)
        {
            return "ability" + (int) type + "_name";
        }

        public virtual Effect GetPossibleEffect()
        {
            return null;
        }

        public virtual void DiceBuffOnMe()
        {
            // Looks up the owner by Data.UnitUniqId and adds the "sdb" effect under this ability's
            // Id, then shows the matching buff view.
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }

        private BuffViewData GetBuffViewData()
        {
            BuffViewData viewData = new BuffViewData();
            // Records the round and turn at the moment the view is built, not the values saved by
            // Apply.
            viewData.StartWorkOnRound = GameState.Instance.CurrentRoom.RoundNow;
            viewData.StartWorkOnTurn = GameState.Instance.CurrentRoom.TurnNo;
            viewData.Id = this.Id;
            viewData.AbilityType = this.AbilityType;

            return viewData;
        }

        public void ApplyViewForAbility()
        {
            BuffViewData viewData = GetBuffViewData();

            // Buff kind, view kind and stance are all derived from AbilityType through
            // BuffTypeFactory.
            viewData.BuffType = BuffTypeFactory.GetBuffType(AbilityType);
            viewData.BuffViewType = BuffTypeFactory.GetBuffViewType(AbilityType);
            viewData.StanceType = BuffTypeFactory.GetBuffStanceType(AbilityType);


            // Only the push to the unit is guarded, so the view reaches the unit only when a game
            // state and dynamic map exist.
            if (GameState.Instance != null && GameState.Instance.DynamycMap != null)
            {
                GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).ApplyBuffView(viewData);
            }
        }

        public bool CheckConditionComplete()
        {
            // Returns true for an empty condition list and stops at the first incomplete
            // condition.
            List<Condition> conditions = GameState.Instance.ConditionFactory.GetCondition(this);
            foreach (Condition condition in conditions)
            {
                if (!condition.IsComplete())
                {
                    return false;
                }
            }
            return true;
        }

        public void AddMoral(Unit unit, int moralBefore)
        {
            // The unit turns moralBefore into the new value; the room stores it, and a fly-text
            // animation with a 0.5f delay argument shows it over the unit's hex.
            int newMoral = unit.CalcNewMoral(moralBefore);
            GameState.Instance.CurrentRoom.AddMoral(newMoral, unit);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, newMoral, GameState.Instance.DynamycMap.GetUnitHex(unit), ImageTypeE.Moral, 0.5f);
        }

        public virtual void Apply()
        {
            // Each Apply makes a new GUID, so applying the same instance again gives it a new
            // identity for effect keys and buff views.
            Id = Guid.NewGuid().ToString();
            if (GameState.Instance.CurrentRoom == null)
            {
                // With no room, round and step reset to zero and the start markers stay untouched.
                _currentRound = _currentStep = 0;
            }
            else
            {
                _currentRound = GameState.Instance.CurrentRoom.RoundNow;
                _currentStep = GameState.Instance.CurrentRoom.TurnNo;
                // The -1 values on both start fields mark them as unset.
                _startWorkOnStep = -1;
                _startWorkOnRound = -1;
            }
        }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy: the clone keeps the same Id and shares the
            // same Data object with the original.
            return MemberwiseClone();
        }
    }
}
