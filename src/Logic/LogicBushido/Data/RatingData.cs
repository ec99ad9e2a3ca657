/*
 * Holds the overall minimum and maximum rating and a list of Min/Max ranges; the constructor
 * starts RatingLevels empty so callers can add to it at once.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System.Collections.Generic;

    public class RatingData
    {
        public class RatingLevel
        {
            public int Min;
            public int Max;

            public RatingLevel()
            {
            }
        }

        public RatingData()
        {

            this.RatingLevels = new List<RatingLevel>();
        }

        public int MaxRating;
        public int MinRating;
        public List<RatingLevel> RatingLevels;
    }
}
