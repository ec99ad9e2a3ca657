/*
 * Image names for the low, middle and high layers of an emblem.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class EmblemData
    {
        public string LowLayerImage;
        public string MiddleLayerImage;
        public string HiLayerImage;
    }
}
