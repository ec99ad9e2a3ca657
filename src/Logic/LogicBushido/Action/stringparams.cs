/*
 * Payload with one string; ActionUnitDie reads it as the dying unit's id.
 */
namespace Assets.Logic.LogicBushido.Action
{
    public class StringParams
    {
        public string Param;

        public StringParams(string param)
        {
            Param = param;
        }
        public StringParams()
        {

        }
    }
}
