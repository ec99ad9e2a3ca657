/*
 * Offers enemy hexes for a thrown attack through three filters, in order. The first drops enemies
 * whose line from the unit crosses a no-shoot cell. The second drops enemies with the
 * "cantrangeattack" effect, and the third drops units excluded from the ability. There is no range
 * limit.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
    public class ShurikenTargeter : AbstractAbilityTargeter
    {
        public ShurikenTargeter(AbilityType abilitytype) : base(abilitytype)
        {
        }

        public override List<Hex> GetAvailableHexs(Hex hex)
        {
            List<Hex> hexes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));

            // An enemy is dropped when any hex on its line is blocked.
            hexes.RemoveAll(x =>  IsNoShotBetween(hex, x));

            // Named effect checked by string; each hex here still holds an enemy unit.
            hexes.RemoveAll(x => GameState.Instance.DynamycMap.GetUnitOnHex(x).HaveEffectWithName("cantrangeattack"));

            hexes.RemoveAll(x => GameState.Instance.DynamycMap.GetUnitOnHex(x) != null && GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType));

            return hexes;
        }

        /// <summary>
        /// Returns true when any hex on MapData.Line from the shooter to the enemy maps to an
        /// existing cell that IsNoShoot flags. Hexes with no cell are ignored.
        /// </summary>
        private bool IsNoShotBetween(Hex hex, Hex enemyHex)
        {
            List<Hex> hexes = MapData.Line(hex, enemyHex);

            return hexes.Any(x => GameState.Instance.DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(GameState.Instance.DynamycMap.GetCell(x)));
        }
    }
}
