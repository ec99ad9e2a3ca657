/*
 * Holds one integer value as a serializable parameter payload.
 */
namespace Assets.Logic.LogicBushido.Action
{
    public class IntParams
    {
        public int Param;
    }
}
