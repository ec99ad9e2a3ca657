/*
 * Holds a colour hex string and a name code for a warband slot.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class WarbandSlotInfo
    {
        public string ColorHex;
        public string NameCode;
    }
}
