using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Мастер-меченосец.
    ///     Любой юнит Murima, атакующий в рукопашную этого юнита, получает на один дополнительный кубик меньше,
    ///     если он не имеет способности "Мастер-меченосец".
    /// </summary>
    public class AbilitySwordMaster : Ability
    {
        /// <summary>
        /// A permanent ability: it is never removed, so the effect stays for the whole battle.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var myUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The effect is registered under this ability's Id, so it can be found and removed
            // together with the ability.
            myUnit.AddEffect(Id, "sdb2");
            ApplyViewForAbility();
        }
    }
}
