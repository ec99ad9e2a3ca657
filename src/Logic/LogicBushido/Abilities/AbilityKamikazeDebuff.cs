/*
 * Kills the unit it is attached to once a later turn begins. The first Do on a turn other than the
 * recorded one kills a still-living unit, runs the UnitDie action for it and flags the ability for
 * deletion.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityKamikazeDebuff : Ability
    {
        private bool _isNeddDelete;

        public override void Do()
        {
            // On the recorded turn nothing happens, so the unit survives the turn the debuff was
            // applied.
            if (_currentStep != GameState.Instance.CurrentRoom.TurnNo)
            {
                Unit currentUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

                if (currentUnit.IsLive)
                {
                    currentUnit.Die();

                    StringParams param2 =
                        new StringParams()
                        {
                            Param = currentUnit.UniqId
                        };
                    GameController.ExecuteAction(ActionType.UnitDie, param2);
                }
                // Set even when the unit was already dead, so the debuff is removed either way.
                _isNeddDelete = true;
            }
        }

        public override bool IsNeedToDelete()
        {
            return _isNeddDelete;
        }
    }
}
