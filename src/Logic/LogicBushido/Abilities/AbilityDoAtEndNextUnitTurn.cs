/*
 * Base for abilities whose effect runs once from IsNeedToDelete rather than Do, which is empty.
 * Each poll records the round of its first call and notes when the owner becomes the selected
 * unit. OnceDo fires in a later round, once the owner has been selected and is no longer selected,
 * and the ability then reports itself for deletion.
 */
using System;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.JsonDotNet.Source;
using Assets.Logic.LogicBushido.Core;
namespace Assets.Logic.LogicBushido.Abilities
{
    [JsonObject(MemberSerialization.OptIn)]
    [JsonConverter(typeof(AbilityConverter))]
    public abstract class AbilityDoAtEndNextUnitTurn : Ability
    {
        [JsonProperty] private bool _isNeedToDelete;

        [JsonProperty] private bool _alreadyDoTurn;

        protected abstract void OnceDo();

        protected AbilityDoAtEndNextUnitTurn()
        {
        }

        public override void Do()
        {
        }

        public override bool IsNeedToDelete()
        {
            if (_startWorkOnRound == -1)
            {
                _startWorkOnRound = GameState.Instance.CurrentRoom.RoundNow;
            }
            if (GameState.Instance.CurrentRoom.SelectedUnit.Equals(Data.UnitUniqId))
            {
                _alreadyDoTurn = true;
            }
            // Example: first polled in round 3 while the owner is selected; in round 4, once
            // another unit is selected, OnceDo runs, and later polls return true without running
            // it again.
            if (_startWorkOnRound != -1 && _startWorkOnRound < GameState.Instance.CurrentRoom.RoundNow && !_isNeedToDelete && _alreadyDoTurn && !GameState.Instance.CurrentRoom.SelectedUnit.Equals(Data.UnitUniqId))
            {
                _isNeedToDelete = true;
                OnceDo();
            }
            return _isNeedToDelete;
        }
    }
}
