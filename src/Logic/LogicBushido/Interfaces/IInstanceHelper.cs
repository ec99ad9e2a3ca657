/*
 * Hands out the IDataBase and ReplaySaver instances.
 */
namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface IInstanceHelper
    {
        IDataBase GetDataBase();
        ReplaySaver GetReplaySaver();
    }
}
