/*
 * Base for one-shot abilities. The sealed Do sets the deletion flag before calling InstantDo, so
 * the flag is set even when InstantDo returns early or throws.
 */
using Assets.Logic.LogicBushido.Abilities;
using Newtonsoft.Json;

namespace Assets.Logic.LogicBushido.Abilities
{
    public abstract class AbilityInstant : Ability
    {
        /// <summary>
        /// Marked JsonProperty so this private flag is serialized with the ability.
        /// </summary>
        [JsonProperty]
        private bool _isNeedToDelete;

        protected AbilityInstant()
        {
        }

        protected abstract void InstantDo();

        public override bool IsNeedToDelete()
        {
            return _isNeedToDelete;
        }

        public sealed override void Do()
        {
            _isNeedToDelete = true;
            InstantDo();
        }

       
    }
}
