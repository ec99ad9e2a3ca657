/*
 * Converts a point total into a level number, a rank and the progress within the current level, by
 * walking the configured level groups in order.
 */
using Assets.Logic.LogicBushido.Data;
using System;
using UnityEngine;

namespace Assets.Scripts.Data
{
    public class Rating
    {
        int _level = 1;

        public int CurrentPoints = 0;
        public int MaxPoints = 0;
        public int CurrentRank = 0;

        public int Points = 0;

        public int Level
        {
            get
            {
                // Level counts down, so it is 25 at zero points and drops as _level rises.
                return 26 - _level;
            }
        }

        /// <summary>
        /// Example with groups {5 levels, 100 each} and {10 levels, 200 each} and 700 points: the
        /// first group is fully covered, so _level becomes 6 and 200 points remain. The second
        /// group adds 1 more, giving _level 7, Level 19, MaxPoints 200, CurrentPoints 0 and
        /// CurrentRank 2.
        /// </summary>
        public Rating(int ratingPoints)
        {
            var tempPoints = 0;
            Points = ratingPoints;

            var levelGroup = 0;

            foreach (var currentGroup in Game.I.RatingConfig.LevelsGroup)
            {
                tempPoints = currentGroup.LevelsInGroup * currentGroup.PointAtLevel;

                if (ratingPoints >= tempPoints)
                {
                    _level += (int)Math.Floor(((double)tempPoints) / currentGroup.PointAtLevel);
                    ratingPoints -= tempPoints;
                }
                else
                {
                    _level += (int)Math.Floor(((double)ratingPoints) / currentGroup.PointAtLevel);

                    MaxPoints = currentGroup.PointAtLevel;
                    CurrentPoints = ratingPoints % MaxPoints;
                    CurrentRank = levelGroup + 1;
                    break;
                }

                // If the points exceed every group, the loop ends without the break, and
                // MaxPoints, CurrentPoints and CurrentRank stay 0.
                ++levelGroup;
            }

        }
    }
}
