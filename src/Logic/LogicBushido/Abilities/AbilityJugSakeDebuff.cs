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
        /// Runs the JugSake action with parameter 1 one time.
        /// </summary>
        protected override void OnceDo()
        {
            GameController.ExecuteAction(ActionType.JugSake, new IntParams {Param = 1});
        }
    }
}
