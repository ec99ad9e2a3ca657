/*
 * Heals the targeted unit by at most one point of Toughness, up to the Toughness value the current
 * room holds for it. A floating heal number is then queued over the unit's hex.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityJustScratch : AbilityInstant
    {
        protected override void InstantDo()
        {
            var tUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            int stat1 = tUnit.GetGameStat("Toughness");
            int stat2 = GameState.Instance.CurrentRoom.GetStatForUnit(tUnit.UniqId, "Toughness");
            // dHil is how far current Toughness is below the room's value. It is capped at 1, so a
            // gap of 3 heals 1 and a gap of 0 or less heals nothing.
            int dHil = stat2 - stat1;
            int defaultHilValue = dHil <= 1 ? dHil : 1;
            if (tUnit.IsLive && defaultHilValue > 0)
            {
                tUnit.ChangeGameStat("Toughness", defaultHilValue);
                GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.FlyText, defaultHilValue,
                                                            GameState.Instance.DynamycMap.GetUnitHex(tUnit),
                                                            Views.ImageTypeE.Heal, 0f);
            }
        }
    }
}
