/*
 * A charge in which the attacker moves in a straight line toward the defender, after which the two
 * sides' dice are compared. KickUnitDo sets the Kick and Target states, and KickUnit builds the
 * path, rolls for both units and moves the ram along part of the path. AnimateKick then places the
 * ram on the final hex before damage is resolved. A positive difference hurts the defender, a
 * negative one hurts the attacker by its absolute value, and zero is a parry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionBatteringRam : ActionKickUnit
    {
        /// <summary>
        /// The hex where the ram ends. KickUnit sets it and AnimateKick reads it, so it must be set
        /// before AnimateKick is called.
        /// </summary>
        private Hex _lastHex;

        public ActionBatteringRam(ActionType type, object data) : base(type, data)
        {
        }

        protected override void KickUnitDo()
        {
            _attackUnit.SetState(UnitState.Kick);
            _defUnit.SetState(UnitState.Target);

            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();

            KickUnit(_attackUnit, _defUnit);
            EndAttackAction(_attackUnit, _defUnit);
        }

        /// <summary>
        /// This override only looks up the two units. It does not fill par, the recorded states,
        /// _param1 or _attackType.
        /// </summary>
        protected override void FillParams()
        {
            ActionKickUnit.KickActionParams par = Utils.DeSerialize<ActionKickUnit.KickActionParams>(_data);

            _attackUnit = map.GetUnitByUniqId(par.attackerUnitUniqId);
            _defUnit = map.GetUnitByUniqId(par.defenderUnitUniqId);
        }

        protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            List<Hex> _hexPath = GetHexPath(attackUnit, defUnit);

            var attackUnitDice = GetAndSaveAttackUnitDice(attackUnit, defUnit);
            var defUnitDice = GetAndSaveDefenderUnitDice(defUnit, attackUnit);

            // Steps run from index 1 to Count-3, and the final hex is placed later in AnimateKick.
            // With 5 free hexes, moves go to hexes 1 and 2 and the ram ends on hex 4. Fewer than 4
            // hexes means no step moves, and an empty path keeps the ram on its own hex.
            for(int i = 1; i < _hexPath.Count - 2; i++)
            {
                MakeMove(_hexPath[i]);
            }
            _lastHex = _hexPath.Count > 0 ? _hexPath.Last() : GameState.Instance.DynamycMap.GetUnitHex(attackUnit.UniqId);


            // Example: 4 attacker points against 1 defender point gives 3 damage to the defender.
            // 1 against 4 gives -3, so the attacker takes 3.
            int damage = attackUnitDice.ActivePoints - defUnitDice.ActivePoints;

            AnimateKick(attackUnit, defUnit, damage);
            RecalculateMoral(attackUnitDice, attackUnit);
            RecalculateMoral(defUnitDice, defUnit);
        }

        /// <summary>
        /// Each step moves the unit on the map and recalculates abilities so that later checks see
        /// the new position. It then queues the move animation and a refresh of the available-move
        /// display.
        /// </summary>
        void MakeMove(Hex hex)
        {
            map.MoveUnitTo(_attackUnit, hex);
            map.CalculateAllUnitAbilityes();
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.RamMove, new Pair<string, Hex>(_attackUnit.UniqId, hex));
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
        }

        /// <summary>
        /// The attacker rolls as many dice as its Armor stat.
        /// </summary>
        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return unit.GetUnitDice(unit.GetGameStat("Armor"));
        }

        /// <summary>
        /// Walks up to 5 hexes from the attacker toward the defender and stops before the first hex
        /// that holds a unit, so the path never includes an occupied hex.
        /// </summary>
        List<Hex> GetHexPath(Unit attackUnit, Unit defUnit)
        {
            int newDirection = Utils.GetNewDirection(GameState.Instance.DynamycMap.GetUnitHex(attackUnit.UniqId), GameState.Instance.DynamycMap.GetUnitHex(defUnit));
            List<Hex> list = new List<Hex>();
            var cell = GameState.Instance.DynamycMap.GetCellByHex(GameState.Instance.DynamycMap.GetUnitHex(attackUnit.UniqId));
            for (int i = 0; i < 5; i++)
            {
                Hex hexByDirection = cell.GetHexByDirection(newDirection);
                if(GameState.Instance.DynamycMap.IsUnitOnHex(hexByDirection))
                    break;
                list.Add(hexByDirection);
                cell = GameState.Instance.DynamycMap.GetCellByHex(hexByDirection);
            }
            return list;
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // The ram is placed on its final hex and abilities are recalculated for that position
            // before damage is resolved.
            map.MoveUnitTo(_attackUnit, _lastHex);
            map.CalculateAllUnitAbilityes();
            if (damage > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.BatteringRamTakeDamage, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), _lastHex);
                ApplyDamage(defUnit, Math.Abs(damage));
            }
            else if (damage < 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.BatteringRamParry, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), _lastHex);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKick, new Pair<string, string>(defUnit.UniqId, attackUnit.UniqId));
                ApplyDamage(attackUnit, Math.Abs(damage));
            }
            else
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.BatteringRamParry, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), _lastHex);
            }
        }
    }
}
