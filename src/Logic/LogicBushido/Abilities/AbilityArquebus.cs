/*
 * Passive ability that is never removed. It penalizes a shooter by the number of moves that
 * shooter has made. Both Do and GetPossibleEffect act only while some unit is in the Shoot state,
 * another is in the Target state, and this ability's owner is the room's selected unit. Do
 * attaches the effect to the shooter. GetPossibleEffect returns the configured Effect for preview.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityArquebus : Ability
    {
        public AbilityArquebus() : base()
        {

        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            Unit shooter = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            Unit currentTargetUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            // Compares the selected unit with this ability's owner id, so it does nothing while
            // another unit is selected.
            if (shooter == null || currentTargetUnit == null || GameState.Instance.CurrentRoom.SelectedUnit != Data.UnitUniqId)
            {
                return;
            }
            // A shooter with no moves gets no effect. Otherwise the count becomes the name suffix,
            // so 2 moves gives "sdp2".
            int moveCount = shooter.GetMoveCount();
            if (moveCount < 1)
            {
                return;
            }

            string effectName = GetEffectName(moveCount);
            if (string.IsNullOrEmpty(effectName))
            {
                return;
            }

            // Keyed by this ability's Id.
            shooter.AddEffect(Id, effectName);
        }

        private string GetEffectName(int debuf)
        {
            // Appends the number to "sdp", so a value of 3 gives "sdp3".
            return "sdp" + debuf;
        }

        /// <summary>
        /// Repeats Do's checks without side effects, so the effect can be shown before it applies.
        /// </summary>
        public override Effect GetPossibleEffect()
        {
            Unit shooter = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            Unit currentTargetUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            if (shooter == null || currentTargetUnit == null || GameState.Instance.CurrentRoom.SelectedUnit != Data.UnitUniqId)
            {
                return null;
            }
            int moveCount = shooter.GetMoveCount();
            if (moveCount < 1)
            {
                return null;
            }

            string effectName = GetEffectName(moveCount);
            // Returns null when the config has no effect under that name; Do does not check the
            // config before adding the name.
            if (!Game.I.Config.Effects.ContainsKey(effectName))
            {
                return null;
            }

            return Game.I.Config.Effects[effectName];
        }
    }
}
