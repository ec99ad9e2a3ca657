/*
 * Holds rating settings as public fields: a list of level groups, each with a level count, a point
 * value, a chest id and a loss flag, plus point amounts for a win, a loss and a win series.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System.Collections.Generic;

    public class RatingConfig
    {
        public struct LevelGroup
        {
            public int LevelsInGroup;
            public int PointAtLevel;
            public string ChestId;
            public bool Loss;
        }

        public RatingConfig()
        {

            this.LevelsGroup = new List<LevelGroup>();
        }

        public List<LevelGroup> LevelsGroup;
        public int WinsSeries;
        public int PointsLoss;
        public int PointsWin;
        public int PointsWinsSeries;

    }
}
