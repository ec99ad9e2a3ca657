/*
 * A fixed-value random source: both Next overloads return the constant unless it reaches maxValue,
 * in which case they return maxValue - 1 floored at 0. With constant 5, Next(1, 7) gives 5,
 * Next(1, 4) gives 3 and Next(0) gives 0; minValue is not consulted.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System;

    [Serializable]
    public class ConstRandom : Interfaces.IBushidoRandom
    {
        private int _constanta;

        public ConstRandom(int constanta)
        {
            this._constanta = constanta;
        }

        public int Next(int minValue, int maxValue)
        {
            if (this._constanta >= maxValue)
            {
                return Math.Max(maxValue - 1, 0);
            }
            return this._constanta;
        }

        public int Next(int maxValue)
        {
            if (this._constanta >= maxValue)
            {
                return Math.Max(maxValue - 1, 0);
            }
            return this._constanta;
        }
    }
}
