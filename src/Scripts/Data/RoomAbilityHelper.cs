/*
 * Maps room abilities to an image name and decides whether to display them. Only beast-trap
 * holders owned by the local player are shown.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using System;

namespace Assets.Scripts.Data
{
    public class RoomAbilityHelper
    {
        public string GetAbilityImageName(Ability ability) 
        {
            // Every ability type, including unlisted ones, currently gives the same image name.
            switch (ability.AbilityType)
            {
                case AbilityType.BeastTrapHolder:
                    {
                        return "trap";
                    }
                default:
                    return "trap";
            }
        }

        public bool ShouldShow(Ability ability)
        {
            // The owner id in the ability's data is compared with the local player's id from
            // GameState. Every other ability type is hidden.
            switch (ability.AbilityType)
            {
                case AbilityType.BeastTrapHolder:
                    {
                        return ability.Data.UserId.Equals(GameState.Instance.MyId);
                    }
                default:
                    return false;
            }
        }
    }
}
