using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     В рукопашной
    ///     Любой юнит, атакующий юнит этого юнита в рукопашную, получает на один дополнительный кубик меньше,
    ///     если он не имеет способность "Парирование".
    /// </summary>
    public class AbilityUnderShieldMelee : AbilityOnceOnRound
    {
        public override bool IsNeedToDelete()
        {
            return false;
        }

        /// <summary>
        /// Once per round, the current attacker, unless it is this unit itself, gets a one-turn
        /// debuff.
        /// </summary>
        protected override void OnceOnRoundDo()
        {
            var unit = GameState.Instance.DynamycMap.GetAttackUnit();
            // With no attacker, or with this unit attacking, nothing is applied.
            if (unit == null || unit.UniqId.Equals(Data.UnitUniqId))
            {
                return;
            }

            // The debuff is owned by the attacker, so its effect lands on the attacker and not on
            // this unit.
            var data = new AbilityData {UnitUniqId = unit.UniqId, UserId = unit.OwnerId};
            var ability = AbilityFactory.GetAbility(AbilityType.UnderShieldMeleeDebuf, data);
            ability.Apply();
            unit.ApplyAbility(ability);
            // Do is called right away so the penalty is in place before the current attack
            // resolves.
            ability.Do();
        }
    }
}
