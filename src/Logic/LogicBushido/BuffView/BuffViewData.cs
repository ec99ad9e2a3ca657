/*
 * Holds one buff icon entry for a unit: which ability and icon it shows, its lifetime rule, and
 * the turn and round it began on, which BuffViewDeleteConditionChecker compares with the room's
 * counters.
 */
using Assets.Logic.LogicBushido.Abilities;
using System;


namespace Assets.Logic.LogicBushido.BuffView
{
    public class BuffViewData :  ICloneable
    {
        public string Id;
        public AbilityType AbilityType;
        public BuffViewType BuffViewType;
        public BuffType BuffType;
        public StanceViewType StanceType;
        public string UnitUniqId;
        public int StartWorkOnTurn = -1;
        public int StartWorkOnRound = -1;

        /// <summary>
        /// MemberwiseClone copies every field; all of them are strings, enums or ints, so the copy
        /// shares no mutable state.
        /// </summary>
        public object Clone()
        { 
            return MemberwiseClone();
        }


    }
}
