using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityJugSakeDebuff : AbilityOnce
    {
        public AbilityJugSakeDebuff()
        {
        }

        /// <summary>
        /// Ends the debuffed unit's turn once (StartNewRound with parameter 1).
        /// </summary>
        protected override void OnceDo()
        {
            GameController.ExecuteAction(ActionType.StartNewRound, new IntParams {Param = 1});
        }
    }
}
