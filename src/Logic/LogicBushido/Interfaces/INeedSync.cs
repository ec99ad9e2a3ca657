/*
 * Internal flag pair for reading and setting whether sync is needed.
 */
namespace Assets.Logic.LogicBushido.Interfaces
{
    internal interface INeedSync
    {
        bool IsNeedSync();
        void SetNeedSync(bool value);
    }
}
