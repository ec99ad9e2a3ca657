/*
 * Decides whether a card can be played for the currently selected unit. A check for the specific
 * ability runs first. Then the ability that AbilityFactory builds for the selected unit and the
 * local user has to report its conditions as complete. A card that targets the current unit is
 * refused when that unit has the "cantabilitytarget" effect. Finally, the card's cost must not
 * exceed the player's morale. Any exception is logged and treated as not playable.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using System;

namespace Assets.Logic.LogicBushido.CanPlayConditions
{
    public static class CanPlayCondition
    {
        public static bool CanPlayNow(CardStatic card)
        {
            try
            {
                 bool abilityResult = false;
                // SteadyAim needs a unit that has not moved and has a target. The attack cards
                // only need a target. NoRetaliation, Loockout and PressForward are refused for the
                // unit with code "ronms1", and all other cards pass this step.
                switch (card.AbilityType)
                {
                    case AbilityType.SteadyAim:
                        abilityResult = !IsSelectedUnitMove() && IsSelectedUnitCanAttack();
                        break;
                    case AbilityType.HiddenDagger:
                    case AbilityType.BatteringRam:
                    case AbilityType.PommelHit:
                    case AbilityType.Reckless:
                    case AbilityType.CrutialAttack:
                    case AbilityType.AllMyStrange:
                        abilityResult = IsSelectedUnitCanAttack();
                        break;
                    case AbilityType.NoRetaliation:
                    case AbilityType.Loockout:
                    case AbilityType.PressForward:
                        abilityResult = HardCodeNoRoninTwoSwords();
                        break;
                   
                    default:
                        abilityResult = true;
                        break;
                }
                ///////// Доп проверки на условия 
                AbilityData data = new AbilityData();
                // The ability is built only to run CheckConditionComplete for the selected unit
                // and this player's id. It can turn a passing result false but never turn a failed
                // one true.
                data.UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit;
                data.UserId = GameState.Instance.MyId;
                var ability = AbilityFactory.GetAbility(card.AbilityType, data);
                if (!ability.CheckConditionComplete())
                {
                    abilityResult = false;
                }
                if (card.VisualTarget == CardTargetVisualType.Current
                    && GameState.Instance.CurrentRoom.GetSelectedUnit.HaveEffectWithName("cantabilitytarget"))
                {
                    abilityResult = false;
                }
                // Cost is checked last: a card costing 2 is refused with morale 1 even if every
                // other check passed, and a cost equal to the morale is allowed.
                bool result = (card.CostToPlay <= GameState.Instance.CurrentRoom.GetMyMoral()) ?
                   (abilityResult )
                   : false;
                return result;
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
                return false;
            }
        }

        private static bool IsSelectedUnitFullAgility()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit);
            return unit.GetGameStat("Agility") == GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Agility");
        }

        private static bool IsSelectedUnitMove()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit);
            return unit.IsUnitMove();
        }

        /// <summary>
        /// A unit can attack when GetPossibleTarget returns at least one target.
        /// </summary>
        private static bool IsSelectedUnitCanAttack()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit);

            return unit.GetPossibleTarget().Count != 0;
        }
        
        private static bool HardCodeNoRoninTwoSwords()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit);
            return !unit.UnitCode.Equals("ronms1");
        }
    }
}
