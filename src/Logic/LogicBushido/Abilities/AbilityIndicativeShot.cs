/*
 * Once per turn, gives morale through the inherited AddMoral helper, passing the owner unit and an
 * amount of 2. The ability never asks to be removed.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityIndicativeShot : AbilityOnceOnTurn
    {
        public AbilityIndicativeShot()
        {
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }


        protected override void OnceOnTurnDo()
        {
            var myUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            AddMoral(myUnit, 2);
        }
    }
}
