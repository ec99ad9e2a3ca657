// Stand-in for Unity's UnityEngine.ColorUtility: parses HTML colour strings (#RGB, #RGBA, #RRGGBB, #RRGGBBAA, colour names).
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public partial class ColorUtility
    {
        private static readonly Dictionary<string, string> Names = new Dictionary<string, string>
        {
            { "red", "FF0000" }, { "cyan", "00FFFF" }, { "blue", "0000FF" }, { "darkblue", "0000A0" },
            { "lightblue", "ADD8E6" }, { "purple", "800080" }, { "yellow", "FFFF00" }, { "lime", "00FF00" },
            { "fuchsia", "FF00FF" }, { "white", "FFFFFF" }, { "silver", "C0C0C0" }, { "grey", "808080" },
            { "black", "000000" }, { "orange", "FFA500" }, { "brown", "A52A2A" }, { "maroon", "800000" },
            { "green", "008000" }, { "olive", "808000" }, { "navy", "000080" }, { "teal", "008080" },
            { "aqua", "00FFFF" }, { "magenta", "FF00FF" }
        };

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString)) return false;
            string hex;
            if (htmlString[0] == '#') hex = htmlString.Substring(1);
            else if (!Names.TryGetValue(htmlString.ToLowerInvariant(), out hex)) return false;
            if (hex.Length == 3 || hex.Length == 4)
            {
                var wide = new System.Text.StringBuilder();
                foreach (var ch in hex) wide.Append(ch).Append(ch);
                hex = wide.ToString();
            }
            if (hex.Length != 6 && hex.Length != 8) return false;
            uint v;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return false;
            if (hex.Length == 6) v = (v << 8) | 0xFF;
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }
}
