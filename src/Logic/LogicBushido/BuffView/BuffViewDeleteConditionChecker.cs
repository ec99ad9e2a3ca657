using Logger = Assets.CommonScripts.Utils.Scripts.Logger;
using Common;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Room;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data.Shops;
using Assets.Logic.LogicBushido.Data.Competitions;
using Assets.Logic.LogicBushido.Abilities.MechanicAbility;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Type;
using Assets.Logic.LogicBushido.Data.Effect;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Abilities.PassiveAbility;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Abilities.ActiveAbility;
using Assets.Logic.LogicBushido.Effect;
using Assets.Logic.LogicBushido.Effect.UnitEffect;
using Assets.Logic.LogicBushido.Effect.RoomEffect;
using Assets.Logic.LogicBushido.Data.Customers;
using Assets.Logic.LogicBushido.Data.User;


namespace Assets.Logic.LogicBushido.BuffView
{
    public class BuffViewDeleteConditionChecker : BuffView
    {
        public BuffViewDeleteConditionChecker()
        {
           
        }

        /// <summary>
        /// Unknown buff types fall back to the one-turn rule.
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
            // Strict comparison keeps the marker for the whole round it started in and drops it
            // from the next round on.
            return Data.StartWorkOnRound < GameState.Instance.CurrentRoom.RoundNow;
        }
        
        public bool OneTurn(BuffViewData Data)
        {
    
            return Data.StartWorkOnTurn < GameState.Instance.CurrentRoom.TurnNo;
         
        }

        public bool HaveSameIdAbility(BuffViewData Data)
        {
            // Throws if the unit is no longer on the map; the caller must handle units that were
            // removed.
            return GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).HaveAbilityWithId(Data.Id);
        }

        public bool HaveSameIdEffect(BuffViewData Data)
        {
            return GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).HaveEffectWithId(Data.Id);
        }
    }
}
