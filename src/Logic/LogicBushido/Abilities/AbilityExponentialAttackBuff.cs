/*
 * Once per round, converts the attack dice of its own unit into morale, together with a floating
 * morale text over that unit's hex.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
namespace Assets.Logic.LogicBushido.Abilities
{
    class AbilityExponentialAttackBuff : AbilityOnceOnRound
    {
        public AbilityExponentialAttackBuff()
        {
        }

        protected override void OnceOnRoundDo()
        {
            var attackUnit = GameState.Instance.DynamycMap.GetAttackUnit();
            // Does nothing when no unit is attacking or when the attacker is a different unit.
            if (attackUnit == null || !attackUnit.UniqId.Equals(Data.UnitUniqId)) return;
            var dice = attackUnit.GetAttackDice();
            int activePoints = dice.ActivePoints;

            // Example: 3 active points pass 3 to AddMoral and show 3 as fly text; 0 points skip
            // both.
            if (activePoints > 0)
            {
                GameState.Instance.CurrentRoom.AddMoral(activePoints, attackUnit);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText,
                    activePoints, GameState.Instance.DynamycMap.GetUnitHex(attackUnit),
                    ImageTypeE.Moral, 0.5f);
            }
        }
    }
}
