/*
 * Once-only ability that heals allied units next to this ability's unit by up to one Toughness
 * each. It first collects allies at distance exactly 1, then heals each of them. Dead units and
 * units already at max Toughness are skipped.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCallToRevenge : AbilityOnce
    {
        public AbilityCallToRevenge()
            : base()
        {
        }

        protected override void OnceDo()
        {
            // give heal units nearby
            List<Unit> allUnits = GameState.Instance.DynamycMap.GetAllyUnit(Data.UserId);
            // Neighbours are gathered in a separate list before any Toughness changes.
            List<Unit> neigbourUnits = new List<Unit>();

            Unit thisUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            foreach (var unit in allUnits)
            {
                // Only allies at distance exactly 1 count; farther allies are ignored.
                if (GameState.Instance.DynamycMap.GetDistanceBetweenUnits(thisUnit, unit) == 1)
                {
                    neigbourUnits.Add(unit);
                }
            }
                        
            foreach (var unit in neigbourUnits)
            {
                var lastToughness = unit.GetGameStat("Toughness");
                var maxToughness = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Toughness");
                var diff = maxToughness - lastToughness;
                // The heal is capped at 1: max 3 and current 1 give diff 2 and value 1. Full
                // health gives 0.
                var value = diff <= 1 ? diff : 1;

                // The heal shows as flying text on the unit's hex.
                if (unit.IsLive && value > 0)
                {
                    unit.ChangeGameStat("Toughness", value);
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, value, GameState.Instance.DynamycMap.GetUnitHex(unit), ImageTypeE.Heal, 0f);
                }
            }
        }
    }
}
