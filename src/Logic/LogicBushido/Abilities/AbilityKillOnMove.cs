/*
 * Permanent ability that rewards a kill with movement. When a new unit has died and its own unit
 * has no Agility left, it grants 2 Agility and, if the unit lives, attaches and runs CantAttack.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityKillOnMove : Ability
    {
        #region Implementation of IAbility

        public string _lastUnitId = string.Empty;

        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            var deadUnit = GameState.Instance.DynamycMap.GetLastDeadUnit();

            // Comparing against _lastUnitId keeps the same death from being counted twice across
            // repeated Do calls; any remaining Agility also blocks the bonus.
            if (deadUnit == null || deadUnit.UniqId.Equals(_lastUnitId) || unit.GetGameStat("Agility") != 0)
                return;
            
            _lastUnitId = deadUnit.UniqId;
            unit.ChangeGameStat("Agility", 2);

            if (unit.IsLive)
            {
                var ability = unit.InitAndApplyAbility(AbilityType.CantAttack);
                ability.ApplyViewForAbility();
                ability.Do(); 
            }
        }

        #endregion
    }
}
