/*
 * Each Do gives an InspirationBuff to every ally of the owner's user standing at distance exactly
 * 1 from the owner. The owner itself, at distance 0, is left out.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityInspiration : Ability
    {
        public AbilityInspiration()
        {
            
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            List<Unit> units = GameState.Instance.DynamycMap.GetAllyUnit(Data.UserId);
            List<Unit> nearUnits = new List<Unit>();
            Unit ownerUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            foreach (var unit in units)
            {
                if(GameState.Instance.DynamycMap.GetDistanceBetweenUnits(ownerUnit,unit) == 1)
                    nearUnits.Add(unit);
            }

            foreach (var nearUnit in nearUnits)
            {
                // Allies already holding an InspirationBuff are skipped, so repeated Do calls do
                // not add a second buff to the same unit.
                if (!nearUnit.HaveAbilityWithType(AbilityType.InspirationBuff))
                    nearUnit.InitAndApplyAbility(AbilityType.InspirationBuff).ApplyViewForAbility();
            }
            
        }
    }
}
