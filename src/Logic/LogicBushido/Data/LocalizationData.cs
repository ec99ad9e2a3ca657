/*
 * Lists languages and holds a two-level string text map; both start empty.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class LocalizationData
    {
        public List<string> Languages;
        public Dictionary<string, Dictionary<string, string>> Text;

        public LocalizationData()
        {
            Languages = new List<string>();
            Text = new Dictionary<string, Dictionary<string, string>>();
        }
    }
}
