/*
 * Three random source kinds, 0 to 2, with BushidoRandom as the default.
 */
namespace Assets.Logic.LogicBushido.Interfaces
{
    public enum RandomType
    {
        BushidoRandom = 0,
        ConstantRandom = 1,
        SetRandom = 2,
    }
}
