/*
 * Gives a distance-scaled effect during a ranged attack when this ability's unit is the selected
 * unit. Do and GetPossibleEffect both find the units in the Shoot and Target states on the shared
 * dynamic map and call GetEffectName. Do attaches that effect to the shooting unit.
 * GetPossibleEffect only looks the effect up in the configured effects. Subclasses supply
 * RangeForDebuf, the distance covered by one step of the effect.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    /// Ability for give debuff on unit in ranged attack
    /// </summary>
    public abstract class AbilityBowDebuf : Ability
    {
        /// <summary>
        /// Distance per step of the effect; it must be nonzero because GetEffectName divides by it.
        /// </summary>
        protected abstract int RangeForDebuf { get; }

        protected AbilityBowDebuf() : base()
        {
        }

        /// <summary>
        /// Returns false, so this ability never asks to be removed.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var attackUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            var targetUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            // Needs both a shooter and a target, and this ability's unit must be the room's
            // selected unit.
            if (attackUnit == null || targetUnit == null || GameState.Instance.CurrentRoom.SelectedUnit != Data.UnitUniqId )
            {
                return;
            }

            var effect = GetEffectName(attackUnit, targetUnit);

            if (string.IsNullOrEmpty(effect))
            {
                return;
            }

            attackUnit.AddEffect(base.Id, effect);
        }

        private string GetEffectName(Unit attackUnit, Unit targetUnit)
        {
            var distanceBetweenUnit = GameState.Instance.DynamycMap.GetDistanceBetweenUnits(attackUnit, targetUnit);
            // Integer division: distance 7 with range 3 gives 2 steps and the name "sdp2";
            // distance 2 gives 0 and no effect.
            var jumpCount = distanceBetweenUnit / RangeForDebuf;

            if (jumpCount < 1)
            {
                return null;
            }

            return "sdp" + jumpCount;
        }

        public override Effect GetPossibleEffect()
        {
            var attackUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            var targetUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            if (attackUnit == null || targetUnit == null || GameState.Instance.CurrentRoom.SelectedUnit != Data.UnitUniqId)
            {
                return null;
            }

            var effectName = GetEffectName(attackUnit, targetUnit);
            // Returns null for a name the config lacks, so callers never hit a missing-key lookup.
            if (string.IsNullOrEmpty(effectName) || !Game.I.Config.Effects.ContainsKey(effectName))
            {
                return null;
            }

            return Game.I.Config.Effects[effectName];
        }
    }
}
