/*
 * Decides whether a buff view entry should be removed, dispatching on its BuffType. Time-limited
 * entries compare their start turn or round with the current room's counters. Id-bound entries
 * look up the unit on GameState's map and check whether it still has an ability or effect with the
 * entry's Id.
 */
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.Effect;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Data.Rooms;


namespace Assets.Logic.LogicBushido.BuffView
{
    public class BuffViewDeleteConditionChecker : BuffView
    {
        public BuffViewDeleteConditionChecker()
        {
           
        }

        /// <summary>
        /// BuffType values without their own case are handled like OneTurnBuffView.
        /// </summary>
        public bool IsNeedToDelete(BuffViewData Data)
        {
            switch (Data.BuffType)
            {
                case BuffType.OneRoundBuffView:
                    return OneRound(Data);
                case BuffType.OneTurnBuffView:
                    return OneTurn(Data);
                case BuffType.WhileHaveSameIdAbility:
                    return !HaveSameIdAbility(Data);
                case BuffType.WhileHaveSameIdEffect:
                    return !HaveSameIdEffect(Data);
                default:
                    return OneTurn(Data);
            }
        }

        public bool OneRound(BuffViewData Data)
        {
            return Data.StartWorkOnRound < GameState.Instance.CurrentRoom.RoundNow;
        }
        
        /// <summary>
        /// An entry started on turn 5 stays while TurnNo is 5 and is due for removal once TurnNo
        /// reaches 6. Left at its default of -1, it is due whenever TurnNo is 0 or more.
        /// </summary>
        public bool OneTurn(BuffViewData Data)
        {
    
            return Data.StartWorkOnTurn < GameState.Instance.CurrentRoom.TurnNo;
         
        }

        /// <summary>
        /// The unit is fetched by UnitUniqId on each call, so the answer follows the unit's current
        /// abilities.
        /// </summary>
        public bool HaveSameIdAbility(BuffViewData Data)
        {
            return GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).HaveAbilityWithId(Data.Id);
        }

        public bool HaveSameIdEffect(BuffViewData Data)
        {
            return GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).HaveEffectWithId(Data.Id);
        }
    }
}
