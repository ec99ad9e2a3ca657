/*
 * Holds one paint entry with its colour kept as hex text. A new instance starts at white
 * ("ffffff"), and Color parses HexColor in base 16, so "ff0000" gives 16711680.
 */
using System;

namespace Assets.Logic.LogicBushido.Data
{
    public class PaintData
    {
        public int Price;
        public string HexColor;
        public string KamonColor;
        public string NameCode;

        public PaintData()
        {
            HexColor = Convert.ToString(0xFFFFFF, 16);
        }

        public int Color
        {
            get
            {
                return Convert.ToInt32(HexColor, 16);
            }
        }
    }
}
