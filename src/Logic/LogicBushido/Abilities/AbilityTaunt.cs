using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Насмешка. (Taunt)
    ///     Эффект. Юнит Shinobi движется в рукопашную цели и обязан выполнить атаку в конце раунда противника.
    ///     Распространение. Юнит, к которому подошел "насмешник", получает свой обычный раунд после юнита Shinobi,
    ///     и может сделать атаку против него.
    ///     Предназначение этой способности состоит в том, что заставить юнита игрока обратить внимание на юнит Shinobi,
    ///     который был бы более опасен, если бы остался дальше, таким образом открыв тем самым атаку на себя
    ///     со стороны юнита игрока.
    /// </summary>
    public class AbilityTaunt : AbilityMoveUnitOnDirection
    {
        /// <summary>
        /// The Shinobi unit moves at most two hexes toward the target.
        /// </summary>
        protected override int RangeForMove => 2;

        /// <summary>
        /// Direction runs from the target's hex to this unit's hex; the base class moves along it,
        /// and it is recomputed on every read from current positions.
        /// </summary>
        protected override int Direction => Utils.GetNewDirection(
            GameState.Instance.DynamycMap.GetUnitHex(Data.TargetUnitUniqId),
            GameState.Instance.DynamycMap.GetUnitHex(Data.UnitUniqId));


        /// <summary>
        /// Every unit gets the same direction, whatever unit is passed in.
        /// </summary>
        public override int GetDirection(Unit unit)
        {
            return Direction;
        }

        /// <summary>
        /// After the move, the target receives a debuff whose own target is this unit, which forces
        /// the victim to attack the taunter.
        /// </summary>
        protected override void AfterMoveDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            // Roles swap: the debuffed unit is the former target, and its TargetUnitUniqId points
            // back at the taunter.
            AbilityData abilityData = new AbilityData();
            abilityData.UnitUniqId = unit.UniqId;
            abilityData.TargetUnitUniqId = Data.UnitUniqId;
            abilityData.UserId = Data.UserId;

            Ability abilityTaunt = AbilityFactory.GetAbility(AbilityType.TauntDebuf, abilityData);
            // Apply must run before ApplyAbility so the debuff is initialised before it is
            // attached to the unit.
            abilityTaunt.Apply();

            unit.ApplyAbility(abilityTaunt);
            abilityTaunt.ApplyViewForAbility();
        }
    }
}
