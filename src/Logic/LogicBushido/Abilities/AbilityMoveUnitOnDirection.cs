/*
 * Base for instant abilities that push the target unit. After the BeforeMoveDo hook, it walks from
 * the target's hex up to RangeForMove steps in the direction from GetDirection, falling back to
 * the neighbouring direction on either side. It then moves the target once, to the furthest
 * reachable hex, and calls AfterMoveDo. Subclasses supply the range and direction and may override
 * the move or the hooks.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Target;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public abstract class AbilityMoveUnitOnDirection : AbilityInstant
    {
        protected abstract int RangeForMove { get; }

        protected abstract int Direction { get; }

        protected override void InstantDo()
        {
            BeforeMoveDo();
            var attacker = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            var tUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
           
            if (tUnit != null)
            {
                Hex resultHex = null;
                var tHex = GameState.Instance.DynamycMap.GetUnitHex(tUnit);

                // Each step tries the main direction, then the previous one, then the next. The
                // first fully passable neighbour becomes the new position, and the walk stops at
                // the first step where none is. With range 3 and a wall after two steps, the
                // target ends two hexes away.
                for (int i = 0; i < RangeForMove; i++)
                {
                    CellData tCell = GameState.Instance.DynamycMap.GetCellByHex(tHex);

                    Hex nextHex = tCell.GetHexByDirection(GetDirection(attacker));
                    if (nextHex == null || !GameState.Instance.DynamycMap.IsFullPassability(nextHex))
                    {
                        nextHex = tCell.GetHexByDirection(Utils.PrevDirection(GetDirection(attacker)));
                    }
                    if (nextHex == null || !GameState.Instance.DynamycMap.IsFullPassability(nextHex))
                    {
                        nextHex = tCell.GetHexByDirection(Utils.NextDirection(GetDirection(attacker)));
                    }

                    if (GameState.Instance.DynamycMap.IsFullPassability(nextHex))
                    {
                        resultHex = nextHex;
                        tHex = nextHex;
                    }
                    else break;
                }

                // resultHex stays null when even the first step is blocked, and then no move
                // action is issued; AfterMoveDo still runs.
                if (resultHex != null)
                {
                    MoveUnit(attacker, tUnit, resultHex);
                }
            }
            AfterMoveDo();
        }

        /// <summary>
        /// Virtual, so subclasses can replace the single MoveByAbility action that places the
        /// target on the chosen hex.
        /// </summary>
        protected virtual void MoveUnit(Unit attacker, Unit tUnit, Hex resultHex)
        {
            var moveParams = new MoveByAbilityParams
            {
                Hex = resultHex,
                UnitUniqId = tUnit.UniqId
            };
            GameController.ExecuteAction(ActionType.MoveByAbility, moveParams);
        }

        protected virtual void BeforeMoveDo()
        {
        }

        protected virtual void AfterMoveDo()
        {
        }
        /// <summary>
        /// Virtual, so subclasses can choose the direction from the attacker; the base returns the
        /// fixed Direction.
        /// </summary>
        public virtual int GetDirection(Unit unit)
        {
            return Direction;
        }

        /// <summary>
        /// For direction values 0 to 5, adding or subtracting 3 gives the opposite one, so 1
        /// becomes 4 and 4 becomes 1.
        /// </summary>
        public int InvertDirection()
        {
            if (Direction > 2)
                return Direction - 3;
            return Direction + 3;
        }

        /// <summary>
        /// Returns the listed unit with the highest Toughness, keeping the earlier one on ties, and
        /// null for an empty list.
        /// </summary>
        private Unit GetMostThEnemy(List<string> enemyes)
        {
            Unit unitData = null;
            foreach (var uid in enemyes)
            {
                Unit temp = GameState.Instance.DynamycMap.GetUnitByUniqId(uid);
                if (unitData == null || unitData.GetGameStat("Toughness") < temp.GetGameStat("Toughness"))
                    unitData = temp;
            }
            return unitData;
        }
    }
}
