/*
 * Rolls up to six dice for a unit and tallies them: results above MissMaximum (3) are hits counted
 * in ActivePoints, and a 6 also counts toward Moral. Each result comes from the current room's
 * GetCurrentDropChance for the unit's owner, and the finished roll is saved to history and logged.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System.Collections.Generic;
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data.Units;
    using Tools;
    using UnityEngine;

    public class Dice
    {
        public const int MissMaximum = 3;

        public List<int> Result;
        /// <summary>
        /// Original values of results replaced by ReDropOne, keyed by their index in Result.
        /// </summary>
        public Dictionary<int, int> UnCountedResults = new Dictionary<int, int>();
        public int Moral;
        public int ActivePoints;
        public int BlockCount;

        public bool UnCounted;

        public Dice()
        {
            this.Result = new List<int>();
        }

        /// <summary>
        /// A count above 6 is capped at 6. Example: rolls 2, 4, 6, 5 give ActivePoints 3 and Moral
        /// 1.
        /// </summary>
        public Dice(int count, Unit random)
        {
            if (count > 6)
            {
                count = 6;
            }
            this.Result = new List<int>();
            this.ActivePoints = 0;
            this.Moral = 0;

            for (int i = 0; i < count; i++)
            {
                int drop = GameState.Instance.CurrentRoom.GetCurrentDropChance(random.OwnerId);
                this.Result.Add(drop);
                if (drop > MissMaximum)
                {
                    this.ActivePoints++;
                }
                if (drop == 6)
                {
                    this.Moral++;
                }
            }

            GameState.Instance.HistoryManager.SaveDice(random.UniqId, this);
            GameState.Instance.Logger.Log("Dice drop", Utils.IntListToString(this.Result));
        }

        /// <summary>
        /// Hits that are not sixes. For rolls 2, 4, 6, 5 this gives 3 - 1 = 2.
        /// </summary>
        public int GetSkullCount()
        {
            return ActivePoints - Moral;
        }

        /// <summary>
        /// Turns the first miss into a 4, stores its old value in UnCountedResults and adds one
        /// active point; with no miss it does nothing. Because the replaced slot now holds 4, a
        /// later call moves on to the next miss.
        /// </summary>
        public void ReDropOne(string random)
        {
            int index = this.Result.FindIndex(x => x <= MissMaximum);

            if (index == -1)
            {
                return;
            }
            UnCountedResults.Add(index, this.Result[index]);
            var temp = 4;
            this.Result[index] = temp;

            if (temp > MissMaximum)
            {
                this.ActivePoints++;
            }
            if (temp == 6)
            {
                this.Moral++;
            }
        }
    }
}
