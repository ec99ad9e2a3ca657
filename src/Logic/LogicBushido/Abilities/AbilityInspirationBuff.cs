/*
 * Grants 1 morale once per turn to the buffed unit's user and shows it as flying text. The buff
 * lasts only while some adjacent living ally still carries Inspiration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityInspirationBuff : AbilityOnceOnTurn
    {
        public AbilityInspirationBuff()
        {
        }

        /// <summary>
        /// Removal is requested when the buffed unit is dead, when no living ally stands at
        /// distance 1, or when none of those neighbours has an Inspiration ability. One such
        /// neighbour is enough to keep the buff.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            List<Unit> units = GameState.Instance.DynamycMap.GetAllyUnit(Data.UserId);
            List<Unit> nearUnits = new List<Unit>();
            Unit ownerUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (!ownerUnit.IsLive)
                return true;
            
            foreach (var unit in units)
            {
                if (!unit.IsLive)
                    continue;
                if (GameState.Instance.DynamycMap.GetDistanceBetweenUnits(ownerUnit, unit) == 1)
                    nearUnits.Add(unit);
            }
            
            return nearUnits.Count == 0 || nearUnits.All(x => !x.HaveAbilityWithType(AbilityType.Inspiration));
        }

        protected override void OnceOnTurnDo()
        {
            // The animation call is guarded, so a failure there is logged and the morale gain
            // below still happens.
            try
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, 1,
                        GameState.Instance.DynamycMap.GetUnitHex(Data.UnitUniqId), ImageTypeE.Moral);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
            GameState.Instance.CurrentRoom.AddMoral(1,Data.UserId);
        }
    }
}
