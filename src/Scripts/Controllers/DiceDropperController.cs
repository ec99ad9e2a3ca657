/*
 * Places a group of dice on a map hex and drives their animations for one roll. DropDice clears
 * the previous group and moves this object to the hex, with a depth taken from the hex
 * coordinates. It then creates one die per rolled value at a preset layout and tells each die its
 * result, its uncounted result and whether it is blocked. The created objects are kept in _dices,
 * which ClearDices empties, and Update calls ClearDices once ClearAfterTime seconds have passed
 * since the last drop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class DiceDropperController : MonoBehaviour
    {
        public GameObject MyDicePrefab;
        public GameObject EnemyDicePrefab;
        public GameObject ShootDicePrefab;

        /// <summary>
        /// True selects the player's prefab; false selects the enemy's.
        /// </summary>
        public bool IsMy;

        public float ClearAfterTime;

        /// <summary>
        /// Real time of the last DropDice, used by the auto-clear in Update.
        /// </summary>
        private float _startTime;

        private readonly List<GameObject> _dices = new List<GameObject>();

        /// <summary>
        /// Local offsets of the dice, indexed by dice count: entry n holds n positions and entry 0
        /// is unused. A count above six throws inside DropDice and is logged.
        /// </summary>
        public List<List<Vector2>> DicePositions = new List<List<Vector2>>()
        {
            null,
            new List<Vector2>(){ Vector2.zero},
            new List<Vector2>(){ new Vector2(30, 35), new Vector2(-20, 10) },
            new List<Vector2>(){ new Vector2(3,50), new Vector2(40,5), new Vector2(-35, 0) },
            new List<Vector2>(){ new Vector2(3,50), new Vector2(40,5), new Vector2(-47,14), new Vector2(-9,-31) },
            new List<Vector2>(){ new Vector2(6,60), new Vector2(-51,35), new Vector2(57,33), new Vector2(31,-14), new Vector2(-41,-16) },
            new List<Vector2>(){ new Vector2(7,66), new Vector2(-55,35), new Vector2(66, 35), new Vector2(7,12), new Vector2(54,-26), new Vector2(-30,-33) }
        };

        /// <summary>
        /// Asks each die to fade and destroy itself, trying DiceController first and then
        /// ShootDiceController. The list is emptied at once, and the fades finish on their own.
        /// </summary>
        public void ClearDices()
        {
            try
            {
                foreach(var dice in _dices)
                {
                    var d = dice.GetComponent<DiceController>();
                    if (d != null)
                    {
                        d.HideAndDestroy();
                    }
                    else
                    {
                        var sd = dice.GetComponent<ShootDiceController>();
                        if (sd != null)
                        {
                            sd.HideAndDestroy();
                        }
                    }
                }
                _dices.Clear();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Faces map the same way for final and uncounted values: 6 is a crit, 4 or 5 a hit, and 1
        /// to 3 a miss.
        /// </summary>
        public void DropDice(Hex dropAt, Logic.LogicBushido.Data.Dice dices, bool isShoot, int countBlockedDice)
        {
            try
            {
                ClearDices();

                GameObject dicePrfab = (!IsMy ? EnemyDicePrefab : MyDicePrefab);
                var count = dices.Result.Count;

                // z column position
                var pos = GameMapController.HexToWorld(dropAt, 0);
                // Depth is ordered by row, then column; for example, hex (3,2) gives -1000 - (40 +
                // 3) = -1043.
                pos.z = -1000 - (20 * dropAt.Y + dropAt.X);
                transform.localPosition = pos;
                GetComponent<SiblingHelper>().UpdateSibling(dropAt);

                _startTime = Time.realtimeSinceStartup;

                // Number of hits and crits in the roll; it is counted down below to decide which
                // of them are blocked.
                var blockedCount = dices.Result.Count(x => x == 6 || x > 3);

                for (var i = 0; i < count; i++)
                {
                    var o = Instantiate(dicePrfab);

                    o.transform.SetParent(transform);
                    // z falls from count to 1 along the list, so each die sits at its own depth.
                    o.transform.localPosition = new Vector3(DicePositions[count][i].x, DicePositions[count][i].y, count - i);
                    if (!isShoot)
                    {
                        var diceController = o.GetComponent<DiceController>();
                        var result = dices.Result[i] == 6
                            ? DiceController.DropResultE.Crit
                            : dices.Result[i] > 3
                                ? DiceController.DropResultE.Hit
                                : DiceController.DropResultE.Miss;
                        var blocked = false;
                        if (result == DiceController.DropResultE.Hit || result == DiceController.DropResultE.Crit)
                        {
                            // The last countBlockedDice hits or crits in order are blocked. With
                            // results 5,2,6,4 and one blocked die, blockedCount is 3, 2 and 1 at
                            // the three hits, so only the 4 at index 3 passes the test 1 <= 1.
                            blocked = blockedCount <= countBlockedDice;
                            blockedCount--;
                        }
                        // Only indices present in UnCountedResults get a second result; the rest
                        // pass None and bounce once.
                        var statVal = dices.UnCountedResults.ContainsKey(i)
                            ? dices.UnCountedResults[i] == 6
                                ? DiceController.DropResultE.Crit
                                : dices.UnCountedResults[i] > 3
                                    ? DiceController.DropResultE.Hit
                                    : DiceController.DropResultE.Miss
                            : DiceController.DropResultE.None;
                        diceController.Drop(result,
                            i*0.05f,
                            blocked,
                            statVal,
                            dices.UnCounted);
                    }
                    else
                    {
                        var script = o.GetComponent<DiceController>();
                        var statVal = dices.UnCountedResults.ContainsKey(i)
                            ? dices.UnCountedResults[i] == 6
                                ? DiceController.DropResultE.Crit
                                : dices.UnCountedResults[i] > 3
                                    ? DiceController.DropResultE.Hit
                                    : DiceController.DropResultE.Miss
                            : DiceController.DropResultE.None;
                        // For shots a 6 counts as a plain hit, and blocking takes the last
                        // countBlockedDice dice by position whatever they rolled; with four dice
                        // and two blocked, that is indices 2 and 3.
                        script.Drop(dices.Result[i] > 3 ? DiceController.DropResultE.Hit : DiceController.DropResultE.Miss, i*0.05f, i >= count - countBlockedDice, statVal, dices.UnCounted);
                    }

                    _dices.Add(o);
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Clears a shown roll once ClearAfterTime real seconds pass after the drop; the count
        /// check keeps it from clearing an empty list again.
        /// </summary>
        public void Update()
        {
            try
            {
                if (_dices.Count > 0
                    && Time.realtimeSinceStartup - _startTime > ClearAfterTime)
                {
                    ClearDices();
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }
    }
}
