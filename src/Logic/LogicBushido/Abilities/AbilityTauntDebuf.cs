using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Target;
using Assets.Logic.LogicBushido.Views;
using System.Collections.Generic;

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
    public class AbilityTauntDebuf : AbilityOneRound
    {
        /// <summary>
        /// For one round the victim's targeter is restricted to a listed set holding only the
        /// taunter.
        /// </summary>
        protected override void OneRoundDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The targeter takes the step and round this debuff started on, so its restriction
            // lines up with this ability's lifetime.
            var data = new TargetData
            {
                StartWorkOnTurn = _startWorkOnStep,
                StartWorkOnRound = _startWorkOnRound
            };
            // A single-element list: the taunter is the only legal target.
            var availableTargets = new List<string> {Data.TargetUnitUniqId};
            data.AddAvailableTargets(availableTargets);

            unit.SetTargeter(TargeterType.Listed, data);
        }
    }
}
