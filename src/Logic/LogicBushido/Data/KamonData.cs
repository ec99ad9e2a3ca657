/*
 * A kamon's id, icon name and name code.
 */
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Data
{
    public class KamonData
    {
        public string id;
        public string IconName;
        public string NameCode;
    }
}
