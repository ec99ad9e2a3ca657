using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A ranged attack, the counterpart of ActionKickUnit: the shooter rolls its dice, every unit
    /// or blocking object on the line (Utils.GetBlockCount) stops one hit, and what gets through
    /// wounds the target. The target rolls no dice unless it defends against missiles
    /// ("defencefromrange"), and a shot never hurts the shooter.
    /// </summary>
    public class ActionShootUnit : ActionAbstractDamage
    {
        /// <summary>
        /// Hits stopped by the blockers on the line, as stored in the attack dice.
        /// </summary>
        private int _blockCount;

        /// <summary>
        /// Hits left after the blockers, before the target's defence.
        /// </summary>
        private int _hitsThrough;

        /// <summary>
        /// Hits the shooter rolled, before the blockers.
        /// </summary>
        private int _hitsRolled;

        public ActionShootUnit(ActionType type, object data) : base(type, data) {}

        protected override void AbstractDamageDo()
        {
            ShootUnitDo();
        }

        protected virtual void ShootUnitDo()
        {
            // The states are set before abilities are recalculated, so range penalties and the
            // target's defences against shots (they look for the Shoot and Target states) apply.
            _attackUnit.SetState(UnitState.Shoot);
            _defUnit.SetState(UnitState.Target);
            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();
            ShootUnit(_attackUnit, _defUnit);
            EndAttackAction(_attackUnit, _defUnit);
        }

        protected virtual void ShootUnit(Unit attackUnit, Unit defUnit)
        {
            _blockCount = Utils.GetBlockCount(attackUnit, defUnit);

            Dice aDice = GetAndSaveAttackUnitDice(attackUnit, defUnit, true, _blockCount);
            Dice dDice = GetAndSaveDefenderUnitDice(defUnit, attackUnit);

            // Example: 3 hits with 1 blocker on the line and 1 defence hit give 1 damage. A
            // defence stronger than the shot only stops it; nothing comes back to the shooter.
            _hitsRolled = aDice.ActivePoints;
            _hitsThrough = Math.Max(0, aDice.ActivePoints - _blockCount);
            var damage = Math.Max(0, _hitsThrough - dDice.ActivePoints);

            AnimateShoot(attackUnit, defUnit, damage);
            RecalculateMoral(aDice, attackUnit);
            RecalculateMoral(dDice, defUnit);
        }

        /// <summary>
        /// The target of a shot does not roll; a unit with the "defencefromrange" effect
        /// (YadomyDjutsu) defends against it with two dice.
        /// </summary>
        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            if (unit.HaveEffectWithName(Effect.DefenceFromRange))
            {
                return new Dice(2, unit);
            }
            return new Dice(0, unit);
        }

        /// <summary>
        /// A positive damage is a hit; otherwise the target parried the hits that reached it, or
        /// none reached it and the shot goes astray.
        /// </summary>
        protected virtual void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
        {
            if (damage > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Shoot,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId));
                ApplyDamage(defUnit, damage);
            }
            else if (_hitsThrough > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShootParry,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId));
            }
            else
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShootMiss, attackUnit.UniqId,
                    GetMissHex(attackUnit, defUnit));
            }
        }

        /// <summary>
        /// Same three outcomes as AnimateShoot, with the ability animations of the given type.
        /// </summary>
        protected virtual void AnimateShootAbility(Unit attackUnit, Unit defUnit, int damage, AttackType type)
        {
            if (damage > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShootAbility,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), type);
                ApplyDamage(defUnit, damage);
            }
            else if (_hitsThrough > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShootAbilityParry,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), type);
            }
            else
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShootAbilityMiss, attackUnit.UniqId,
                    GetMissHex(attackUnit, defUnit), type);
            }
        }

        /// <summary>
        /// Where a shot that reaches nobody lands: on the unit that stopped its furthest hit (the
        /// n-th blocker for n hits), or at the target when it simply missed or an object stopped
        /// it.
        /// </summary>
        private Hex GetMissHex(Unit attackUnit, Unit defUnit)
        {
            if (_hitsRolled > 0 && _blockCount > 0)
            {
                var blocker = Utils.GetUnitOnBlockCount(attackUnit, defUnit, Math.Min(_hitsRolled, _blockCount));
                if (blocker != null)
                {
                    return map.GetUnitHex(blocker.UniqId);
                }
            }
            return map.GetUnitHex(defUnit.UniqId);
        }
    }
}
