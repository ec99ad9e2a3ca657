/*
 * Paint set for the warband with the given id.
 */
namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterWarbandPaitData
    {
        public int WarbandId;
        public PaintSetData Paints;
    }
}
