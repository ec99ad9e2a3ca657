/*
 * Builds the standard ranged target list. It returns nothing when the caster has an enemy in its
 * control zone. Otherwise it keeps every enemy whose line from the caster crosses no no-shoot
 * cell, minus those with the "cantrangeattack" effect or barred from this ability. There is no
 * distance limit.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class StandartRangeHexTargeter : AbstractAbilityTargeter
    {
        public StandartRangeHexTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            // Early exit: while an enemy is in its control zone, the unit gets an empty list,
            // whatever the positions of the other enemies.
            if(GameState.Instance.DynamycMap.GetUnitOnHex(hex).HasEnemyInControlZone())
                return new List<Hex>();

            List<Hex> hexes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));

            // Line-of-fire check comes first, so the later filters only see visible enemies.
            hexes.RemoveAll(x => IsNoShotBetween(hex, x));

            hexes.RemoveAll(x => GameState.Instance.DynamycMap.GetUnitOnHex(x).HaveEffectWithName("cantrangeattack"));

            hexes.RemoveAll(x => GameState.Instance.DynamycMap.GetUnitOnHex(x) != null && GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));

            return hexes;
        }

        /// <summary>
        /// Returns true if any existing cell on the line from hex to enemyHex is marked no-shoot;
        /// hexes with no cell do not block.
        /// </summary>
        private bool IsNoShotBetween(Hex hex, Hex enemyHex)
        {
            List<Hex> hexes = MapData.Line(hex, enemyHex);

            return hexes.Any(x => GameState.Instance.DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(GameState.Instance.DynamycMap.GetCell(x)));
        }
    }
}
