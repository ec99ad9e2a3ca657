/*
 * Static definition of a card: its ability, image, targeting and quality, a play cost that the
 * selected unit's effects can adjust, and localization codes built from the ability number.
 */
namespace Assets.Logic.LogicBushido.Data.Cards
{
    using Assets.Logic.LogicBushido.Abilities;
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data.Units;

    public class CardStatic
    {
        public string Id;
        public AbilityType AbilityType;

        public bool IsUnitCard;

        public string ImageName;

        public bool IsNeedToSelectTarget;

        private int _costToPlay;

        public CardTargetType CardTargetType;
        public CardTargetVisualType VisualTarget;

        public Quality Quality;

        /// <summary>
        /// Returns the stored base cost plus a modifier. The modifier applies only to non-unit
        /// cards while a room exists, a unit is selected and TurnNo is above zero, and it is that
        /// unit's MoralCostBuff effect value. With a base of 3 and an effect value of -1 the getter
        /// returns 2; the setter stores only the base.
        /// </summary>
        public int CostToPlay
        {
            get
            {
                int moralModificator = 0;
                if ((GameState.Instance.CurrentRoom != null) && (GameState.Instance.CurrentRoom.GetSelectedUnit != null) &&
                    (GameState.Instance.CurrentRoom.TurnNo > 0) && !IsUnitCard)
                {
                    moralModificator = GameState.Instance.CurrentRoom.GetSelectedUnit.CalcEffectFromEffect(Effect.MoralCostBuff);
                }

                return this._costToPlay + moralModificator;
            }
            set
            {
                this._costToPlay = value;
            }
        }

        /// <summary>
        /// Builds the key from the enum's numeric value, so an ability numbered 7 gives
        /// "ability7_description"; renumbering AbilityType changes every key.
        /// </summary>
        public string GetDescriptionCode()
        {
            return "ability" + (int)AbilityType + "_description";
        }

        public string GetNameCode()
        {
            return "ability" + (int)AbilityType + "_name";
        }
    }
}
