/*
 * On use, tags the unit with an effect built from its configured Toughness and shows the ability
 * view. It then creates, applies and attaches a KamikazeDebuff for the same unit and user.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityKamikaze : Ability
    {
        public override void Do()
        {
            var unitData = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The effect string is "sdb" followed by the unit type's configured Toughness stat.
            unitData.AddEffect(Id, "sdb" + Game.I.Config.Units[unitData.UnitCode].Stats["Toughness"]);
            ApplyViewForAbility();
            int type = (int)AbilityType.KamikazeDebuff;
            var data = new AbilityData { UnitUniqId = unitData.UniqId, UserId = Data.UserId};
            Ability ability = AbilityFactory.GetAbility((AbilityType)type, data);
            ability.Apply();
            unitData.ApplyAbility(ability);
        }

        public override bool IsNeedToDelete()
        {
            // Kept only during the turn recorded in _currentStep and removed once the room's turn
            // number moves on.
            return _currentStep != GameState.Instance.CurrentRoom.TurnNo;
        }
    }
}
