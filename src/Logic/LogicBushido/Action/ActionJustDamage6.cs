using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// The blast around the unit whose turn it is (AbilityBlast, after the unit has landed): every
    /// unit on the six hexes around it takes IntParams.Param damage through JustDamage, allies
    /// included, as the boiler token hits every unit around its hex.
    /// </summary>
    public class ActionJustDamage6 : BushidoAction
    {
        public ActionJustDamage6(ActionType type, object data) : base(type, data) {}

        public override void Do()
        {
            var par = Utils.DeSerialize<IntParams>(_data);
            var centre = map.GetUnitHex(_currentRoom.SelectedUnit);
            if (centre == null)
                return;

            // Units are collected before any damage, so a unit that dies does not change who is hit.
            var units = new List<Unit>();
            foreach (var hex in map.GetNeighboursHexs(centre))
            {
                if (map.IsUnitOnHex(hex))
                {
                    units.Add(map.GetUnitOnHex(hex));
                }
            }

            foreach (var unit in units)
            {
                GameController.ExecuteAction(ActionType.JustDamage, new KickActionParams
                {
                    defenderUnitUniqId = unit.UniqId,
                    param1 = par.Param
                });
            }
        }
    }
}
