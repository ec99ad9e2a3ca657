/*
 * Never asks to be removed. When run, it pairs this ability's unit with each neighbouring ally
 * whose configured Tier is above 3. That ally gets CoverBuff pointing back at this unit. This unit
 * gets CoverDebuff pointing at the ally. The two abilities together move the ally's avoided damage
 * onto this unit.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCover : Ability
    {
        /// <summary>
        /// Tier threshold; only tiers strictly greater than 3 count, so a tier 3 neighbour is not
        /// covered.
        /// </summary>
        private int _limitOnWarpoint = 3;

        public AbilityCover()
            : base()
        {
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            List<Unit> neighboursUnits = GameState.Instance.DynamycMap.GetNeighboursAllies(unit, null);
            foreach (var nUnit in neighboursUnits)
            {
                // The tier comes from the unit configuration looked up by the neighbour's
                // UnitCode.
                if (Game.I.Config.Units[nUnit.UnitCode].Tier > _limitOnWarpoint)
                {
                    // The buff's TargetUnitUniqId is the covering unit. CoverBuff uses it to check
                    // that this unit is alive and adjacent.
                    var newAbility = AbilityFactory.GetAbility(AbilityType.CoverBuff, new AbilityData()
                    {
                        UnitUniqId = nUnit.UniqId,
                        UserId = nUnit.OwnerId,
                        TargetUnitUniqId = Data.UnitUniqId
                    });

                    newAbility.Apply();
                    nUnit.ApplyAbility(newAbility);

                    // The debuff on this unit targets the covered ally, whose AvoidDamage
                    // CoverDebuff reads.
                    var abilityDeBuf = AbilityFactory.GetAbility(AbilityType.CoverDebuff, new AbilityData()
                    {
                        UnitUniqId = Data.UnitUniqId,
                        UserId = Data.UserId,
                        TargetUnitUniqId = nUnit.UniqId,
                    });

                    abilityDeBuf.Apply();
                    unit.ApplyAbility(abilityDeBuf);
                }
            }
        }

        /// <summary>
        /// Always false; the paired buffs and debuffs decide their own removal.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }
    }
}
