/*
 * Permanent ability that, once per turn and only while its unit lives, attaches and shows
 * MakeMeleeDebuf. That debuff switches the unit to the melee targeter for one round.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMoveOrShot : AbilityOnceOnTurn
    {
        #region Overrides of Ability

        public override bool IsNeedToDelete()
        {
            return false;
        }

        #endregion

        #region Overrides of AbilityOnceOnTurn

        protected override void OnceOnTurnDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit.IsLive)
            {
                unit.InitAndApplyAbility(AbilityType.MakeMeleeDebuf).ApplyViewForAbility(); 
            }
        }

        #endregion
    }
}
