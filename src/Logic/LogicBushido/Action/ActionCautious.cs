/*
 * Pushes a defender one step away from its attacker without any dice or damage, as long as the
 * cell it would land on is fully passable.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionCautious : BushidoAction
    {
        /// <summary>
        /// Deserialized in Do from the action data. Only the two unit ids are read here.
        /// </summary>
        private ActionKickUnit.KickActionParams kaparams;

        public ActionCautious(ActionType type, Object data) : base(type, data)
        {
        }

        public override void Do()
        {
            kaparams = Utils.DeSerialize<ActionKickUnit.KickActionParams>(_data);
            // The direction runs from the defender's hex toward the attacker's. This yields the
            // defender's neighbour on the attacker's side.
            var moveToCell = map.GetCellByHex(map.GetUnitCell(kaparams.defenderUnitUniqId).GetHexByDirection(Utils.GetNewDirection(map.GetUnitHex(kaparams.defenderUnitUniqId), map.GetUnitHex(kaparams.attackerUnitUniqId))));
            // The destination is the defender cell's mirror of that attacker-side neighbour.
            var hexToMove = map.GetUnitCell(kaparams.defenderUnitUniqId).GetMirrorCell(moveToCell);
            // When there is no mirror cell, the action ends and the defender stays in place.
            if (hexToMove == null)
            {
                return;
            }
            if (map.IsFullPassability(hexToMove))
            {
                MakeMoveByAbility(map.GetUnitByUniqId(kaparams.defenderUnitUniqId),hexToMove.Hex);
            }
        }
    }
}
