/*
 * Plays one ability kick that hits a primary defender and a list of extra units. Each target plays
 * a damage reaction facing the attacker's hex.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class MultipleTargetKickAnimation : IAnimation
    {
        private Pair<string, string> _units;
        private AttackType _type;
        private UnitView _attackerUnit;
        private UnitView _defenderUnit;
        private List<string> _listUnits;

        public MultipleTargetKickAnimation(Pair<string, string> units, AttackType type,List<string> listUnits)
        {
            _units = units;
            _type = type;
            _listUnits = listUnits;
        }

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);
            // The kick aims at the primary defender's hex; every damage reaction below uses the
            // attacker's hex as its source.
            _attackerUnit.DoAbilityKick(_defenderUnit.CurrentHex, _type);
            _defenderUnit.DoDamage(_attackerUnit.CurrentHex);
            // Listed units start their damage in the same call as the primary defender, with no
            // delay between them.
            foreach (string unit in _listUnits)
            {
                UnitView unitView = controller.GetUnitAnimator(unit);
                unitView.DoDamage(_attackerUnit.CurrentHex);
            }
        }

        public bool IsComplete()
        {
            // Only the attacker and primary defender are checked, so the listed units' damage
            // animations may still be playing when this returns true.
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
    }
}
