/*
 * Stance view choice: none as 0, which is the default, or aby00 as 1.
 */
namespace Assets.Logic.LogicBushido.BuffView
{
    public enum StanceViewType
    {
        none = 0,
        aby00 = 1,
    }
}
