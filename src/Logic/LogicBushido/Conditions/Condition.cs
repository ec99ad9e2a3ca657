/*
 * Base for ability conditions: each subclass keeps the ability's data and answers IsComplete from
 * the live game state.
 */
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.Conditions
{
    public abstract class Condition
    {
        protected AbilityData _data;

        public abstract bool IsComplete();

        public Condition(AbilityData data)
        {
            _data = data;
        }
    }
}
