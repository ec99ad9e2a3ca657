using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Дзюцу
    ///     Когда атакуемый этим юнитом, любой юнит защищается только две черные кости каждый, если этот юнит не имеет
    ///     павшего генерала.
    ///     Если павший генерал этого юнита оказались в этом раунде, то он перестает иметь эту способность в этом раунде.
    /// </summary>
    public class AbilityYadomyDjutsu : Ability
    {
        public override bool IsNeedToDelete()
        {
            return false;
        }

        /// <summary>
        /// Permanent: the effect stays while the unit exists.
        /// </summary>
        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The effect is keyed by this ability's Id.
            unit.AddEffect(Id, "defencefromrange");
            ApplyViewForAbility();
        }
    }
}
