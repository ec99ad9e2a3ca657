/*
 * One-shot ability that gives CurseDebuff to every unit standing on a hex next to the target, with
 * no check of which side owns it. It then calls CheckConditionComplete.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCurse : AbilityInstant
    {
        public AbilityCurse()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            // A missing target means nothing happens, including CheckConditionComplete.
            if (unit != null)
            {

                List<Hex> targets = GameState.Instance.DynamycMap.GetNeighboursHexs(GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId));
                foreach (var target in targets)
                {
                    // Empty neighbouring hexes give null and are skipped.
                    var targetUnit = GameState.Instance.DynamycMap.GetUnitOnHex(target);
                    if (targetUnit != null)
                        targetUnit.InitAndApplyAbility(AbilityType.CurseDebuff).ApplyViewForAbility();
                }

                CheckConditionComplete();
            }
        }
    }
}
