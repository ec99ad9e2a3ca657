/*
 * Holds a name, an AffectTo string, a value and a timeout, with no logic.
 */
namespace Assets.Logic.LogicBushido.Data.Units
{
    public class UnitModificatorData
    {
        public string Name;
        public string AffectTo;
        public int Value;
        public int Timeout;
    }
}
