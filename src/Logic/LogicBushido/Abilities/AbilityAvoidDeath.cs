/*
 * Acts only after the owning unit has died: it restores Toughness equal to the damage of the last
 * hit taken and plays heal and hail animations.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAvoidDeath : AbilityOnce
    {
        public AbilityAvoidDeath() : base()
        {

        }

        protected override void OnceDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit == null)
            {
                return;
            }

            // A living unit is left alone, so the restore happens only when IsLive is false.
            if (unit.IsLive)
            {
                return;
            }

            // Restores exactly the last hit's damage; for example, a 4-damage hit adds 4
            // Toughness. With zero or negative damage, nothing changes and no animation plays.
            int damage = unit.GetUnitTakeDamageThLastHit();
            if (damage > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);

                unit.ChangeGameStat("Toughness", damage);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, damage, GameState.Instance.DynamycMap.GetUnitHex(unit), ImageTypeE.Heal, 0f);
            }
        }
    }
}
