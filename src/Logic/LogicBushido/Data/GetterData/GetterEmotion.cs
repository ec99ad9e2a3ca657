/*
 * An emotion shown for a unit: the unit id, the emotion type and the dialog index.
 */
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterEmotion
    {
        public string UnitId;
        public Emotion.EmotionType EmotionType;
        public int EmotionDialogIndex;
    }
}
