/*
 * Board side: Left as 0, which is the default, or Right as 1.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum Side
    {
        Left = 0,
        Right = 1,
    }
}
