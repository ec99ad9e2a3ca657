/*
 * Starts from the room's melee-range enemy hexes for the caster, looked up by the caster's unique
 * id. It keeps only enemies carrying a "surrounded" or "outnumbered" effect, then removes units
 * barred from the ability.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class SurroundedMeleeTargeters : AbstractAbilityTargeter
    {
        public SurroundedMeleeTargeters(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> hexes = new List<Hex>();


            // Enemy hexes come from the room's melee list for this unit, not from the whole map.
            List<Hex> enemyes = GameState.Instance.CurrentRoom.GetEnemyHexListMeleeForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex).UniqId);

            foreach (Hex h in enemyes)
            {
                // Either effect name is enough; an enemy with neither is never offered.
                if (GameState.Instance.DynamycMap.GetUnitOnHex(h).HaveEffectWithName("surrounded") || GameState.Instance.DynamycMap.GetUnitOnHex(h).HaveEffectWithName("outnumbered"))
                {
                    hexes.Add(h);
                }
            }

            // Hexes whose unit is barred from this ability type are removed.
            hexes.RemoveAll(
                x =>
                    GameState.Instance.DynamycMap.GetUnitOnHex(x) != null &&
                    GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));

            return hexes;
        }
    }
}
