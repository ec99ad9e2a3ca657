/*
 * Pair of int bounds, MinLength and MaxLength, for a length check.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public struct ValidStruct
    {
        public int MinLength;
        public int MaxLength;
    }
}
