/*
 * Runs a player's ordinary move along a path, spending Agility per step. Do checks ownership,
 * stores the path on the unit and refreshes abilities, then StartStep walks the track. StartStep
 * caps the number of steps by Agility and moves through MakeMove. When it meets an enemy on the
 * track, it ends the move and hands off to a kick or a card action. The fields par and unit are
 * set in Do and shared by StartStep and MakeMove, so Do must run first.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionMoveUnit : BushidoAction
    {
        private MoveActionParams par;

        private List<Hex> _hexPath;
        private Unit unit;

        public ActionMoveUnit(ActionType type, object data)
            : base(type, data)
        {
        }

        public override void Do()
        {
            par = Utils.DeSerialize<MoveActionParams>(_data);

            // An empty track ends the action before the unit is looked up or put into the Move
            // state.
            if (par.Path.Track.Count == 0)
                return;

            unit = map.GetUnitByUniqId(par.UnitUniqId);
            unit.SetState(UnitState.Move);

            // When the action came with sender parameters, only the unit's owner may move it.
            // Otherwise the attempt is reported to the validator and the move stops.
            if (ASParams != null && !unit.OwnerId.Equals(ASParams.UserId))
            {
                GameState.Instance.ValidatorReporter.ReportValidation(ReportType.MoveEnemyUnit, ASParams);
                return;
            }

            unit.FillMovePath(par.Path);

            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();

            StartStep();
        }

        private void StartStep()
        {
            int unitStep = par.Path.Track.Count;

            // The extra one leaves room for a track entry equal to the unit's current hex, which
            // the loop skips without spending Agility. Example: Agility 2 and a track of 4 is
            // reported, then cut to 3 entries: the starting hex plus two moves.
            int posible = getPosiblePathCount(unit) + 1;
            if (unitStep > posible)
            {
                GameState.Instance.ValidatorReporter.ReportValidation(ReportType.MoveCountUnValidate, ASParams);
                unitStep = posible;
            }

            for (int i = 0; i < unitStep; i++)
            {
                // Agility is checked before every entry, so a step that drains it ends the walk at
                // the next iteration.
                if (unit.GetGameStat("Agility") == 0)
                    break;

                if (unit.IsLive && par.Path.Track[i].Hex != map.GetUnitHex(unit.UniqId) && map.IsFullPassability(map.GetCellByHex(par.Path.Track[i].Hex)))
                {
                    MakeMove(par.Path.Track[i].Hex);
                }
                else if (unit.IsLive && map.IsUnitOnHex(par.Path.Track[i].Hex) && unit.IsEnemy(map.GetUnitOnHex(par.Path.Track[i].Hex)))
                {
                    var forKick = map.GetUnitOnHex(par.Path.Track[i].Hex);

                    if (unit.GetGameStat("Agility") > 0)
                    {
                        // If no card parameters came with the move, a plain UnitKick is issued
                        // against the unit on that hex. Otherwise the attached card action runs
                        // with the original sender parameters. Both branches end the move first
                        // and return, which also skips the ClearMovePath below.
                        var p = Utils.DeSerialize<ActionUseCard.UseCardActionParams>(par.UseCardParams);

                        if (p == null)
                        {
                            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndUnitMove, unit.UniqId);
                            unit.SetState(UnitState.Idle);

                            ActionKickUnit.KickActionParams cardParams = new ActionKickUnit.KickActionParams();
                            cardParams.attackerUnitUniqId = unit.UniqId;
                            cardParams.defenderUnitUniqId = forKick.UniqId;

                            GameController.ExecuteAction(ActionType.UnitKick, cardParams, ASParams);
                            return;
                        }

                        GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndUnitMove, unit.UniqId);
                        unit.SetState(UnitState.Idle);
                        GameController.ExecuteAction(ActionType.UseCard, par.UseCardParams, ASParams);
                        return;
                    }
                }
            }


            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndUnitMove, unit.UniqId);
            GameState.Instance.Logger.Log("Set idle to unit - " + unit.UnitCode);
            unit.SetState(UnitState.Idle);
            unit.ClearMovePath();
            // When the walk used up all Agility, EndRoundNo is queued for the unit.
            if (unit.GetGameStat("Agility") == 0)
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndRoundNo, unit.UniqId);
        }

        private void MakeMove(Hex hex)
        {
            int count = 1;
            // Both checks use the unit's hex before MoveUnitTo runs, so this must stay ahead of
            // the move. Leaving one enemy-adjacent hex for another costs all remaining Agility
            // unless the current unit ignores control zones. Example: Agility 3 gives count 3,
            // Agility drops to 0, and the loop stops at its next check.
            if (GameState.Instance.CurrentRoom.IsCurrentUnitEnemyAroundHex(map.GetUnitHex(unit.UniqId)) && GameState.Instance.CurrentRoom.IsCurrentUnitEnemyAroundHex(hex)
                && !GameState.Instance.CurrentRoom.IsCurrentUnitIgnoreControlZone())
            {
                count = unit.GetGameStat("Agility");
            }

            map.MoveUnitTo(unit, hex);

            unit.ChangeGameStat("Agility", -count);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Move, new Pair<string, Hex>(unit.UniqId, hex));

            // Abilities and room effects are recalculated after every single step, so the next
            // step and its control-zone check see the new positions.
            map.CalculateAllUnitAbilityes();

            GameState.Instance.CurrentRoom.CheckRoomAbilityesEffects();
        }

        private int getPosiblePathCount(Unit unit)
        {
            return unit.GetGameStat("Agility");
        }
    }

    /// <summary>
    /// Payload shared with ActionMoveByAbilityPath. OwnerId is not read by either action.
    /// </summary>
    public class MoveActionParams
    {
        public string OwnerId;
        public string UnitUniqId;
        public PathTrack Path;
        public ActionUseCard.UseCardActionParams UseCardParams;
    }
}
