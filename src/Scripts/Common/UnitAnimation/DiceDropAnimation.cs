/*
 * Drops dice between two units through the controller and completes immediately, without waiting
 * for the roll to show.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class DiceDropAnimation : IAnimation
    {
        private Pair<string, string> _units;
        Dice _dice;
        int _countBlockedDice;

        public DiceDropAnimation(Pair<string, string> units, Dice dice, int countBlockedDice = 0)
        {
            _units = units;
            _dice = dice;
            _countBlockedDice = countBlockedDice;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // Item1 and Item2 are passed as the first and third arguments, with the dice between
            // them. countBlockedDice defaults to 0 when not given.
            controller.DropDice(_units.Item1, _dice, _units.Item2, _countBlockedDice);
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
